/*
 * Builds a skill coefficient modifier from mode and value, stores it in output.hitInput under the
 * key "skillCeoffModifier", then completes at once; updates always return Success.
 */
using pure.behavior;
using pure.database.structure.tree;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using game.ai.machine.vo;

namespace game.ai.firefx.hit
{
	public sealed class FireFxHit_SetSkillCeoff:FirefxAction
	{
		public SkillCeoffMode mode;
		
		public float value;

		protected override void OnStart (FireFxInput input, FireFxOutput output)
		{
			// The enum mode is stored as its int value.
			var ceoff=new SkillCeoffModifier
			{
				mode=(int)mode,
				value=value,
			};
			output.hitInput.Set("skillCeoffModifier",ceoff);
			var context=GetContext<DefaultContext>(input);
			context.status=CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
}
