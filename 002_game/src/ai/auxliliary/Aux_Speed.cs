/*
 * Two speed sources. FixSpeedSource returns its stored value. SpeedSource scales a base speed by
 * the entity's buff multiplier, adds any wind along the entity's facing, and clamps the result to
 * 0..10.
 */
using game.ai.entity;
using game.ai.personality.message;
using game.cam;
using game.manager;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.utils.debug;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.auxliliary
{
	public class FixSpeedSource : ISpeedSource
	{
		public FixSpeedSource(float sp)
		{
			speed = sp;
		}

		public FixSpeedSource()
		{
			speed = 0;
		}

		public float speed { get; set; }

		public float Calculate()
		{
			return speed;
		}
	}


	public class SpeedSource : ISpeedSource
	{
		public IModelEntity entity { get; set; }
		public float origin { get; set; }

		public void Reset()
		{
			this.entity = null;
			origin = 0;
		}

		public float Calculate()
		{
			// entity must be set before Calculate. Example: origin 4 times multiplier 1.5 gives 6,
			// wind of magnitude 2 straight ahead adds 2 to make 8, and the clamp then bounds the
			// result to 0..10.
			float value = origin * entity.buffCollection.speedMultiple;

			calc_windzone(ref value);

			//速度为正
			value = Mathf.Max(0, Mathf.Min(10, value));

			return value;
		}

		private void calc_windzone(ref float speed)
		{
			if (WindCollection.Empty()) return;

			var wind = WindCollection.wind.ToVec3();
			var forward = VectorMath.Rotate(Vector3.forward, entity.orientation);

			//计算方向
			var dot = VectorMath.Dot(wind.normalized, forward);
			//计算力度
			speed = speed + dot*wind.magnitude;
		}
	}
}
