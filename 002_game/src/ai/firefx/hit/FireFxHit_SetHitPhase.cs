/*
 * Writes the configured hit phase into output.hitPhase when the node starts and marks the node
 * complete, so every update returns Success.
 */
using pure.behavior;
using pure.database.structure.tree;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;

namespace game.ai.firefx.hit
{
	public sealed class FireFxHit_SetHitPhase:FirefxAction
	{
		public SkillHitPhase phase;
		
		protected override void OnStart (FireFxInput input, FireFxOutput output)
		{
			var context=GetContext<DefaultContext>(input);
			context.status=CompStatus.COMPLETE;
			output.hitPhase=phase;
		}

		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
}
