/*
 * Waits until a chosen entity's hit collection stops running. OnStart picks self, the current
 * target or the preset main target; if that entity is missing, the node succeeds at once. Each
 * update then checks hitCollection.running on the stored entity.
 */
using System;
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.firefx.action
{
	public sealed class FireFxAct_WaitHitDone : FirefxAction
	{
		public SkillTarget target;

		private class Context : BTContext
		{
			internal IModelEntity entity;

			protected override void Clean()
			{
				base.Clean();
				entity = null;
			}
		}

		protected override void OnStart(FireFxInput input, FireFxOutput output)
		{
			var ctx = GetContext<Context>(input);
			IModelEntity stand;
			switch (target)
			{
				case SkillTarget.Self:
					stand = input.host;
					break;
				case SkillTarget.CurrentTarget:
					stand = input.currentTarget;
					break;
				case SkillTarget.MainTarget:
					stand = input.presetTarget;
					break;
				default:
					// Any other SkillTarget value throws instead of picking an entity.
					throw new ArgumentOutOfRangeException();
			}

			if (stand == null)
			{
				ctx.status = CompStatus.COMPLETE;
				return;
			}

			ctx.status = CompStatus.RUNING;
			ctx.entity = stand;
		}

		protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
		{
			var ctx = GetContext<Context>(input);
			if (ctx.status == CompStatus.RUNING)
			{
				var en = ctx.entity;
				if (!en.hitCollection.running)
				{
					ctx.status = CompStatus.COMPLETE;
				}
			}

			return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
		}
	}
}
