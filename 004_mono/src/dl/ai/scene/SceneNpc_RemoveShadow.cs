/*
 * Scene node that calls DetachAll for CircleShadowRenderer on its host at start, then returns
 * Success on each update.
 */
using dl.sequence.entity;
using game.ai.scenetree;
using game.manager;
using pure.behavior;
using pure.database.structure.tree;
using pure.ticker;
using pure.utils.debug;
using pure.utils.memory;
using UnityEngine;

namespace dl.ai.scene
{
	[Tree("scene:removeShadow")]
	public sealed class SceneNpc_RemoveShadow : SceneActBase
	{
		protected override void OnStart(SceneInput input, SceneOutput output)
		{
			input.host.DetachAll<CircleShadowRenderer>();
			// The shared DefaultContext is enough because no per-run state is kept.
			var ctx = GetContext<DefaultContext>(input);
			ctx.status  = CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
}
