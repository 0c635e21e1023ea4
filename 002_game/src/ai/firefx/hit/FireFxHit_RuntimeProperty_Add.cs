/*
 * Draws one random value across range using the host's nextRandom. It adds that value to a runtime
 * property of the host, the current target or both, as the target mask selects, then completes at
 * once.
 */
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using pure.stateMachine.interfaces;
using game.lua;

namespace game.ai.firefx.hit
{
	public sealed class FireFxHit_RuntimeProperty_Add:FirefxAction
	{
		public SkillTargetMask target=SkillTargetMask.Self;
		
		public int property;
		
		public Vector2 range;

		public bool isPercent;
		
		protected override void OnStart (FireFxInput input, FireFxOutput output)
		{
			var host=input.host;
			// Every selected entity gets the same value; e.g. range (10,20) with random 0.3 gives
			// 13 for each.
			var value=Mathf.Lerp(range.x,range.y,host.nextRandom);
			if ((target&SkillTargetMask.Self)!=0)
			{
				if (input.host!=null)
				{
					BridgeSkillUtils.AddRuntimeProperty(input.host.id,property,value,isPercent);
				}
			}
			if ((target&SkillTargetMask.CurrentTarget)!=0 )
			{
				if (input.currentTarget!=null)
				{
					BridgeSkillUtils.AddRuntimeProperty(input.currentTarget.id,property,value,isPercent);
				}
			}
			var context=GetContext<DefaultContext>(input);
			context.status=CompStatus.COMPLETE;
		}
		
		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
}
