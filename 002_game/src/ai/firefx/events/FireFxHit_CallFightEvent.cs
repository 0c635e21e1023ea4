/*
 * Calls BridgeSkillUtils.CallFightEvent with the host id, the current target id and an integer
 * phase as soon as the node starts. The node then completes at once, and every OnUpdate returns
 * Success.
 */
using pure.behavior;
using pure.database.structure.tree;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using pure.stateMachine.interfaces;
using game.lua;

namespace game.ai.firefx.events
{
	public sealed class FireFxHit_CallFightEvent:FirefxAction
	{
		public int phase;
		
		protected override void OnStart (FireFxInput input, FireFxOutput output)
		{
			// When there is no current target, -1 is passed as the target id.
			long t=input.currentTarget!=null?input.currentTarget.id:-1;
			BridgeSkillUtils.CallFightEvent(input.host.id,t,phase,input.fxSource);
			var context=GetContext<DefaultContext>(input);
			context.status=CompStatus.COMPLETE;
		}
		
		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
}
