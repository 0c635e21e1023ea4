/*
 * Declares a per-entity hit guard that takes part in hit phases through a HitContext passed by
 * reference, can be temporary, and exits.
 */
using UnityEngine;
namespace game.ai.entity
{
    using pure.entity.interfaces;
	using pure.utils.events.simple;
	using mono.data;

	public interface IHitProof
	{
		IModelEntity self { get;}

		void Exit ();

		void OnHit (HitPhase phase, ref HitContext ctx);

		bool temp { get; }

	}

}
