/*
 * Puts a bullet onto its target every update while keeping the height it had when the node
 * started; with no target, it stays at its start position. The node completes once the bullet is
 * stopped or scaled elapsed time exceeds duration.
 */
using game.ai.entity;
using pure.database.structure.tree;
using game.ai.firefx.input;
using pure.behavior;
using pure.physic;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.firefx.bullet.move
{
	/// <summary>
	/// 子弹跟随目标飞行
	/// </summary>
	public sealed class BulletAct_Follow:BulletAction
	{
		public float duration;
		public bool markAsFlyBullet;
		public TimeScaleType durationScaleType;
		
		private class Context:BTContext
		{
			internal double prevTime;
			internal double passTime;
			internal Vector3 startPos;
            protected override void Clean()
            {
                base.Clean();
                prevTime = 0;
				passTime = 0;
                startPos = Vector3.zero;
            }
        }
		
		protected override void OnStart(BulletInput input, BulletOutput output)
		{
			var ctx=GetContext<Context>(input);
			var pc = input.bullet;

			ctx.startPos = pc.position;
			if(markAsFlyBullet)pc.isFlyBullet = true;
			ctx.prevTime = input.now;
			ctx.passTime = 0;
			
			ctx.status = CompStatus.RUNING;
		}

		protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
		{
			var ctx=GetContext<Context>(input);
			
			if (ctx.status == CompStatus.RUNING)
			{
				var pc = input.bullet;

				var target = ctx.startPos;
				if (pc.target != null)
				{
					target =  pc.target.position;
					target.y = ctx.startPos.y;
				}

				pc.timeScale.CalcTime(input.now, durationScaleType, ref ctx.prevTime, ref ctx.passTime);
				if (markAsFlyBullet && new ShieldHitTestJob(pc.host,pc.position, target, pc.radius).HitTest())
				{
					pc.stopped = true;
				}
				else
				{
					// The bullet jumps straight to the target point rather than stepping toward
					// it. It faces along the jump, and that direction is worked out before the
					// move, while the old position is still current.
					BulletAction.UpdateRotate(target - pc.position, pc);
					pc.MoveTo(target);
				}
				
				// This check comes after the move, so the last position update still happens. A
				// duration of 0 ends the node on the first update in which scaled time advances.
				if (pc.stopped || ctx.passTime > duration)
				{
					ctx.status = CompStatus.COMPLETE;
				}
			}
			
			return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
		}
	}
}
