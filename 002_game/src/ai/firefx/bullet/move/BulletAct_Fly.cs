/*
 * Moves a bullet in a straight line at constant speed. OnStart turns the bullet's position and
 * destination into start and end points, with a duration of distance divided by speed. Each
 * OnUpdate advances scaled elapsed time, converts it to a fraction of that duration and places the
 * bullet by linear interpolation.
 */
using game.ai.entity;
using game.ai.firefx.enums;
using game.ai.firefx.input;
using pure.database.structure.tree;
using pure.behavior;
using pure.physic;
using pure.utils.timeScale;
using UnityEngine;

namespace game.ai.firefx.bullet.move
{
	/// <summary>
	/// 子弹使用速度飞行
	/// </summary>
	public sealed class BulletAct_Fly:BulletAction
	{
		public float speed;
		public TimeScaleType speedScaleType;
		
		public OrientMode orientMode;

		public BulletFlyDirection direction;
		public BulletFlyDirection orientDir;

		public float maxDistance;
		public bool useMaxDistance;
		public bool markAsFlyBullet;
		
		public bool useCollide;

		private class Context:BTContext
		{
			internal Vector3 start;
			internal Vector3 end;
			internal double passTime;
			internal double prevTime;
			internal float duration;
			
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
			var ctx=GetContext<Context>(input);
			var fx = input.bullet;
			if (markAsFlyBullet) fx.isFlyBullet = true;
			//set physic status
			var s = fx.physicStatus;
			s.useCollide = useCollide;
			fx.physicStatus = s;
			
			var target = fx.position ;
			var destinty = fx.destinty ;
			
			fx.orientMode = orientMode;

			Vector3 dir;
			
			if (direction == BulletFlyDirection.Forward)
			{
				ctx.start = target;
				dir = destinty - target;
			}
			else
			{
				ctx.start = destinty;
				dir = target - destinty;
			}

			var distance = useMaxDistance ? maxDistance : dir.magnitude;
			dir = dir.normalized;
			
			ctx.end = target + dir * distance;
			
			// Example: position (0,0,0), destination (10,0,0) and speed 5 give end (10,0,0) and
			// duration 2. With useMaxDistance and maxDistance 20, the end is (20,0,0) and the
			// duration is 4.
			ctx.duration = distance / speed;
			
			BulletAction.UpdateRotate(dir, fx);

			
			ctx.status = CompStatus.RUNING;
			ctx.prevTime = input.now;
			ctx.passTime = 0;
		}

		protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
		{
			var ctx=GetContext<Context>(input);
			
			var pc = input.bullet;
		
			if (pc.stopped)
			{
				ctx.status = CompStatus.COMPLETE;
			}
			
			if (ctx.status == CompStatus.RUNING)
			{
				pc.timeScale.CalcTime(input.now,speedScaleType,ref ctx.prevTime, ref ctx.passTime);

				//dire= prev_pos+ dir*cur_pass_time*velocity
				var rate = (float)ctx.passTime / ctx.duration;

				// Once past the duration the fraction is clamped to 1, so the bullet lands exactly
				// on the end point in the update that completes.
				if (rate > 1f)
				{
					rate = 1f;
					ctx.status = CompStatus.COMPLETE;
				}

				var dire = Vector3.Lerp(ctx.start, ctx.end, rate);
				
				//checkBlock
				if (markAsFlyBullet && new ShieldHitTestJob(pc.host, pc.position, dire, pc.radius).HitTest())
				{
					pc.stopped = true;
				}
				else
				{
					pc.MoveTo(dire);
				}
			}

			return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
		}
	}
}
