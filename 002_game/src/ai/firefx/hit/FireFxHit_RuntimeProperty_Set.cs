/*
 * Draws one random value across range using the host's nextRandom and sets a runtime property to
 * it. It does this on each entity the target mask selects: the host, the current target and the
 * preset main target. Missing entities are skipped, and the node completes at once.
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
	public sealed class FireFxHit_RuntimeProperty_Set:FirefxAction
	{
		public int property;
		
		public Vector2 range;
		
		public SkillTargetMask target;

		public bool isPercent;
		
		protected override void OnStart (FireFxInput input, FireFxOutput output)
		{
			var host=input.host;
			// The value is drawn once, so all selected entities get the same number; e.g. range
			// (0,1) with random 0.25 gives 0.25.
			var value=Mathf.Lerp(range.x,range.y,host.nextRandom);
			if ((target&SkillTargetMask.Self)!=0)
			{
				if (input.host!=null)
				{
					BridgeSkillUtils.SetRuntimeProprty(input.host.id,property,value,isPercent);
				}
			}
			if ((target&SkillTargetMask.CurrentTarget)!=0 )
			{
				if (input.currentTarget!=null)
				{
					BridgeSkillUtils.SetRuntimeProprty(input.currentTarget.id,property,value,isPercent);
				}
			}
			if ((target&SkillTargetMask.MainTarget)!=0)
			{
				if (input.presetTarget!=null)
				{
					BridgeSkillUtils.SetRuntimeProprty(input.presetTarget.id,property,value,isPercent);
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
