/*
 * Declares a ticking auxiliary that gives an entity its camera operator, camera position and
 * ticker heap, plus a Flush operation.
 */
using UnityEngine;
namespace game.ai.entity
{
	using cam;
	using pure.entity.interfaces;
	using pure.ticker;

    public interface IAuxIO : IAuxInternalTick , IAuxiliary , ITicker
    {
		ICameraOperator cameraOperator { get ; }
		IModelEntity entity{ get ; }
		Vector3 cameraPosition{ get; }
		TickerHeap heap { get; }

		void Flush ();
	}
}
