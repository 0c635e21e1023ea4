/*
 * Flies a bullet along a ballistic arc. OnStart turns the configured velocity and gravity by the
 * heading from the bullet to its destination, so both are given in a frame that faces the target.
 * OnUpdate works out position and velocity in closed form from scaled elapsed time, places the
 * bullet and points it along its current velocity. The node completes on reaching world height 0,
 * on being stopped, or once the offset from the start exceeds maxDistance.
 */
using UnityEngine;

using game.ai.entity;
using game.ai.firefx.input;
using pure.database.structure.tree;
using pure.behavior;
using pure.physic;
using pure.utils.mathTools;
using pure.utils.timeScale;

namespace game.ai.firefx.bullet.move
{
	/// <summary>
	/// 子弹抛物线动作
	/// </summary>
	public sealed class BulletAct_Parabola:BulletAction
	{
		public Vector3 velocity;
		/** 重力*/
		public Vector3 gravity;
		public OrientMode orientMode;
		public TimeScaleType speedScaleType;

		public float maxDistance;
		public bool markAsFlyBullet;
		
		private class Context:BTContext
		{
			internal Vector3 initV;
			internal Vector3 gravity;
			internal Vector3 startPos;
			
			internal double passTime;
			internal double prevTime;

            /// <summary>
            /// Clean leaves startPos and gravity as they are, because OnStart overwrites both.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                initV = Vector3.zero;
                passTime = 0;
                prevTime = 0;
            }
        }
		protected override void OnStart(BulletInput input, BulletOutput output)
		{
			var ctx = GetContext<Context>(input);
			var fx = input.bullet;
			
			fx.orientMode = orientMode;
			
			var target = fx.position ;
			
			if(markAsFlyBullet)fx.isFlyBullet = true;
			
			Vector3 start;
			Vector3 dir;

				start = target;
				dir =  fx.destinty - target;
			
			ctx.startPos = start;

			
			var oriention = VectorMath.CalcOrientation(dir);

			var initV = VectorMath.Rotate(velocity, oriention);
			
			BulletAction.UpdateRotate(initV, fx);
			ctx.initV = initV;

			var newG = VectorMath.Rotate(gravity, oriention);
			ctx.gravity = newG;
			ctx.prevTime = input.now;
			ctx.passTime = 0;
			ctx.status = CompStatus.RUNING;
		}

		protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
		{
			var ctx = GetContext<Context>(input);
			
			if (ctx.status == CompStatus.RUNING)
			{
				var pc = input.bullet;
				{
					pc.timeScale
					.CalcTime(input.now, speedScaleType, ref ctx.prevTime, ref ctx.passTime);
					
					
					
					var now = (float) ctx.passTime;

					//公式： s=v0*t+1/2*at*t
					var speedDir = Vector3.zero;

					for (int i = 0; i < 3; i++)
					{
						speedDir[i] = ctx.initV[i] + ctx.gravity[i] * now;
					}

					var curPos = Vector3.zero;
					
					for (int i = 0; i < 3; i++)
					{
						// Example: start at height 0, rotated velocity y 10 and gravity y -10. At
						// t = 1 the offset y is 10 - 5 = 5; at t = 2 it is 20 - 20 = 0, which
						// completes the node below.
						curPos[i] = ctx.initV[i] * now + ctx.gravity[i] * now * now * 0.5f;
					}

					var dire = curPos + ctx.startPos;

					//限制最底的位置
					if (dire.y <= 0)
					{
						dire.y = 0;
						ctx.status = CompStatus.COMPLETE;
					}

					//checkBlock
					if (markAsFlyBullet &&  new ShieldHitTestJob(pc.host,pc.position, dire, pc.radius).HitTest())
					{
						pc.stopped = true;
					}
					else
					{
						pc.MoveTo(dire);

						BulletAction.UpdateRotate(speedDir, pc);
					}
					
					if (pc.stopped)
					{
						ctx.status = CompStatus.COMPLETE;
					}


					var sqrDistance = curPos.sqrMagnitude;

					//超出最大距离
					if (pc.stopped || sqrDistance > maxDistance.Sqr())
					{
						ctx.status = CompStatus.COMPLETE;
					}

				}
			}

			return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
		}
	}
}
