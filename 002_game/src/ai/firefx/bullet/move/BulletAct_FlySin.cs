/*
 * Moves a bullet along the same straight path as the plain fly node, plus a sideways sine wave. In
 * OnStart each bullet draws its own wave amplitude and angular rate from the configured ranges.
 * OnUpdate computes the straight-line point from scaled elapsed time and shifts it perpendicular
 * to the path. It then faces the bullet along the step it is about to take, and completes when the
 * duration runs out or the bullet is stopped.
 */
using UnityEngine;

using game.ai.entity;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using pure.database.structure.tree;
using pure.behavior;
using pure.physic;
using pure.utils.mathTools;
using pure.utils.timeScale;

namespace game.ai.firefx.bullet.move
{
	/// <summary>
	/// 子弹使用速度飞行
	/// </summary>
	public sealed class BulletAct_FlySin:BulletAction
	{
		public float speed;
		public TimeScaleType speedScaleType;
		
		public OrientMode orientMode;

		public BulletFlyDirection direction;
		public BulletFlyDirection orientDir;

		public float maxDistance;
		public bool useMaxDistance;
		public bool markAsFlyBullet;

		public Vector2 angleStep;

		public Vector2 curveLength;
		
		
		private class Context:BTContext
		{
			internal Vector3 start;
			internal Vector3 end;
			internal double passTime;
			internal double prevTime;
			internal float duration;
			
			internal float angleStep;

			internal float curveLength;
            protected override void Clean()
            {
                base.Clean();
				start = Vector3.zero;
				prevTime = 0;
				passTime = 0;
            }
        }

    	
    
		protected override void OnStart(BulletInput input, BulletOutput output)
		{
			var ctx = GetContext<Context>(input);
			var fx = input.bullet;
			
			if(markAsFlyBullet)fx.isFlyBullet = true;

			var target = fx.position;
			var destinty = fx.destinty;

			
			fx.orientMode = orientMode;

			Vector3 dir;
			if (direction == BulletFlyDirection.Forward)
			{
				//foward
				ctx.start = target;
				dir = destinty - target;
			}
			else
			{
				//back
				ctx.start = destinty;
				dir = target - destinty;
			}

			var distance = useMaxDistance ? maxDistance : dir.magnitude;
			dir = dir.normalized;
			//end
			ctx.end = target + dir * distance;
			//计算执行时间
			ctx.duration = distance / speed;
			//朝向
			
			BulletAction.UpdateRotate(dir, fx);

			
			ctx.status = CompStatus.RUNING;
			ctx.prevTime = input.now;
			ctx.passTime = 0;
			
			// Two separate nextRandom draws let amplitude and rate vary independently; the x and y
			// of each Vector2 are the ends of its range.
			ctx.curveLength=Mathf.Lerp(curveLength.x,curveLength.y,input.host.nextRandom);
			ctx.angleStep = Mathf.Lerp(angleStep.x, angleStep.y, input.host.nextRandom);
		}

		protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
		{
			//直线+曲线

			var ctx = GetContext<Context>(input);
			var pc = input.bullet;

			pc.timeScale
				.CalcTime(input.now, speedScaleType, ref ctx.prevTime, ref ctx.passTime);
			
			//dire= prev_pos+ dir*cur_pass_time*velocity
			var rate = (float)ctx.passTime / ctx.duration;

			if (rate > 1f)
			{
				rate = 1f;
				ctx.status = CompStatus.COMPLETE;
			}

			var dire = Vector3.Lerp(ctx.start, ctx.end, rate);
			
			// angleStep works as degrees per second of scaled time. Example: angleStep 180 and
			// curveLength 2 give an offset of 2 at 0.5 s and 0 again at 1 s, so the bullet crosses
			// the straight line once per second.
			var angle = ctx.angleStep* (float)ctx.passTime;

			var sin = Mathf.Sin(angle * Mathf.Deg2Rad);
			

			var offset = sin * ctx.curveLength;
			// The wave is applied in the 2D plane given by ToVec2 and GetPerp, perpendicular to
			// the start-to-end direction.
			var perp = VectorMath.GetPerp(VectorMath.ToVec2((ctx.end - ctx.start).normalized));
			var p = perp * offset;
			
			dire = dire + VectorMath.ToVec3(p);

			//checkBlock
			if (markAsFlyBullet && new ShieldHitTestJob(pc.host, pc.position, dire, pc.radius).HitTest())
			{
				pc.stopped = true;
			}
			else
			{
				BulletAction.UpdateRotate(dire - pc.position, pc);
				pc.MoveTo(dire);
			}
			

			// This check comes after the move, so a shield hit completes the node in the same
			// update.
			if (pc.stopped)
			{
				ctx.status = CompStatus.COMPLETE;
			}
			
			
			return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
		}
	}
}
