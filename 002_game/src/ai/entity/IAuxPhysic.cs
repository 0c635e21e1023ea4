/*
 * Declares the physics auxiliary of an entity: orientation interpolation with a lock counter,
 * weight, collide level, collider, animator, wall cylinders, hit timing, punch settings and model
 * swapping.
 */
using System.Collections.Generic;
using UnityEngine;
namespace game.ai.entity
{
	using mono.data;
	using handler.punch;
	using pure.entity.interfaces;
	using physic;

	public interface IAuxPhysic : IAuxiliary {

		float orientInterpolate { get; set; }

		int orientIntepolateLockCount { get; set; }

		float weight { get; set;}

		float collideLevel { get; set; }

		Collider collider { get; }

		Animator animator { get; }

		IList<CollideWall> cylinders { get; }

		HitAnimationTime hitTime { get; }

		IPunchSetting punch { get; }

		void ChangeModel(GameObject o);
		/// <summary>
		/// Try-style lookups: a false result means no SpeedData came back, and one overload selects
		/// by action mode.
		/// </summary>
		bool TryGetSpeed( ActionMode mode, out SpeedData speed);
		bool TryGetSpeed(out SpeedData speed);

	}
}
