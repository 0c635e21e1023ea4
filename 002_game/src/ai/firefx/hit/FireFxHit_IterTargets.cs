/*
 * Hits every active entry of input.newTargets through one HitRunner per target, each configured
 * with this node's fly, power and stun settings. All runners are built first, and only then do
 * they all fire. In Once mode the node succeeds after one pass. In Keep mode it stays Running and
 * repeats the pass on each tick.
 */
using pure.behavior;
using pure.database.structure.tree;
using game.ai.firefx.core;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using pure.utils.memory;
using game.ai.machine.vo;
using game.ai.entity;
using game.mono;

namespace game.ai.firefx.hit
{
	public sealed class FireFxHit_IterTargets:FirefxAction
	{
		public bool hitFly;
		
		public float hitPower;
		
		public float stun;
		
		public float flyStun;
		
		public Mode mode;

		protected override void OnStart (FireFxInput input, FireFxOutput output)
		{
			var ctx=GetContext<DefaultContext>(input);
			ctx.status=CompStatus.RUNING;
		}

		protected override BehaviorStatus OnUpdate (FireFxInput input, FireFxOutput output)
		{
			var ctx=GetContext<DefaultContext>(input);
			if (ctx.status==CompStatus.RUNING)
			{
				using (RecycleListVO<HitRunner> _=default(RecycleListVO<HitRunner>))
				{
					var list=_.list;
					var targets=input.newTargets;
					// hitCount counts every slot, including null or inactive ones that are
					// skipped. hitIndex holds the slot index, not the position among the targets
					// actually hit.
					input.hitCount=targets.Count;
					for (int i = 0; i < targets.Count; i++)
					{
						var target=targets[i];
						if (target==null||!target.active)
						{
							continue;
						}
						input.hitIndex=i;
						list.Add(new HitRunner(this)
							.SetFly(hitFly,hitPower)
							.SetStun(stun,flyStun)
							.SetTarget(input.host,target)
							.SetInput(input,output)
							.SetForceFight(true)
							);
					}
					for (int i = 0; i < list.Count; i++)
					{
						list[i].OnHit();
					}
					// In Keep mode status stays Running and so does the node, to hit again on later ticks.
					if (mode==Mode.Once)
					{
						ctx.status=CompStatus.COMPLETE;
						return BehaviorStatus.Success;
					}
				}
			}
			return ctx.status==CompStatus.COMPLETE?BehaviorStatus.Success:BehaviorStatus.Running;
		}
		
		
		
		public enum Mode
		{
			Once,
			/// <summary>
			/// 可重复击打
			/// </summary>
			Keep,
		}
	}
}
