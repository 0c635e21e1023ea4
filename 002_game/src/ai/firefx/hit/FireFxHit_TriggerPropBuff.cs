/*
 * Registers one equipment buff position with output.AddEquipBuffPos when the node starts, then
 * completes at once; updates always return Success. Unlike the other actions here, this class is
 * not sealed, so it can be derived from.
 */
using pure.behavior;
using pure.database.structure.tree;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.mono.range;
using game.ai.firefx.enums;
using Random=UnityEngine.Random;
using game.mono.data;
using game.ai.entity;
using game.ai.entity.handler.dnf;
using pure.utils.mathTools;
using pure.utils.memory;

namespace game.ai.firefx.hit
{
	public class FireFxHit_TriggerPropBuff:FirefxAction
	{
		public long pos;
		
		protected override void OnStart (FireFxInput input, FireFxOutput output)
		{
			output.AddEquipBuffPos(pos);
			var context=GetContext<DefaultContext>(input);
			context.status=CompStatus.COMPLETE;
		}

		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			return BehaviorStatus.Success;
		}
	}
}
