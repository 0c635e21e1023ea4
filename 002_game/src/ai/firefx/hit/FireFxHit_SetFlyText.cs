/*
 * Passes an integer phase and a prefab name to input.ctrl.fxSource.setStyle when the node starts,
 * then completes at once and reports Success on every update.
 */
using pure.behavior;
using pure.database.structure.tree;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.ai.firefx.enums;

namespace game.ai.firefx.hit
{
	public sealed class FireFxHit_SetFlyText:FirefxAction
	{
		public int phase;
		
		public string prefab;
		
		protected override void OnStart (FireFxInput input, FireFxOutput output)
		{
			input.ctrl.fxSource.setStyle(phase,prefab);
			var context=GetContext<DefaultContext>(input);
			context.status=CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
}
