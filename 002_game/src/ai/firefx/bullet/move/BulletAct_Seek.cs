/*
 * Steers a bullet toward a goal that is either a live entity or a fixed point. OnStart picks a
 * random start velocity between velocityMin and velocityMax, adds velocityOffset, scales it to
 * speed and turns it by the heading toward the destination. Each OnUpdate moves a private
 * position, either by steering or by heading straight at the goal, then moves the bullet there and
 * faces it along the velocity. The node completes when the bullet is stopped, maxDuration has
 * passed, or the goal is within arriveThreshhold.
 */
using UnityEngine;

using game.ai.entity;
using game.ai.firefx.input;
using game.ai.firefx.interfaces;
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
	public sealed class BulletAct_Seek:BulletAction
	{
		public Vector3 velocityOffset;
		public Vector3 velocityMax;
		public Vector3 velocityMin;
		
		public float speed;
		
		public float maxSpeed;
		public float maxForce;
		public float arriveThreshhold;
		public float mass;

		public float maxDuration;
		
		public SeekTarget seekTarget;


		public OrientMode orientMode;
		public TimeScaleType speedScaleType;
		
		public bool markAsFlyBullet;
		
		public bool shortestPath;
		
		
		private class Context:BTContext
		{
			internal Vector3 velocity;
			internal Vector3 position;
			internal double prevTime;
			internal double dueTime;
			
			internal IModelEntity target;
			
			internal Vector3 targetPosition;
			protected override void Clean()
			{
				base.Clean();
				velocity = Vector3.zero;
				position = Vector3.zero;
				prevTime = 0;
				dueTime = 0;
				target = null;
			}

			/// <summary>
			/// In Target mode this follows the entity while it exists and is active, then falls
			/// back to the destination captured in OnStart. Any other mode always uses that
			/// destination.
			/// </summary>
			internal Vector3 GetPosition(SeekTarget mode)
			{
				if (mode == SeekTarget.Target)
				{
					if (target != null && target.active)
					{
						return target.position;
					}
					
				}
				
				return targetPosition;
			}
		}
		
		protected override void OnStart(BulletInput input, BulletOutput output)
		{
			var ctx = GetContext<Context>(input);
			var fx = input.bullet;
			ctx.target = fx.target;
			
			fx.orientMode = orientMode;

			ctx.position = fx.position;
			
			var v = Vector3.Lerp(velocityMin, velocityMax, input.host.nextRandom);

			v += velocityOffset;

			// A zero velocity is left as it is, because normalizing it gives no direction to scale
			// and turn.
			if (v != Vector3.zero)
			{
				var dir = fx.destinty - fx.position;

				v = v.normalized * speed;
				
				BulletAction.Rotate(ref v ,VectorMath.CalcOrientation(dir));
			}

			ctx.velocity = v;
			ctx.targetPosition = fx.destinty;

			// dueTime uses the unscaled input.now, so maxDuration ignores the bullet's time scale,
			// while movement does not.
			ctx.dueTime = input.now + maxDuration;
			
			ctx.prevTime = input.now;
			
			ctx.status = CompStatus.RUNING;

			if (markAsFlyBullet) fx.isFlyBullet = true;
		}

		protected override BehaviorStatus OnUpdate(BulletInput input, BulletOutput output)
		{
			var ctx=GetContext<Context>(input);
			
			if (ctx.status == CompStatus.RUNING)
			{
				// delta is unscaled time since the last update; seek and seek_shortest multiply it
				// by the time-scale factor themselves.
				double delta = input.now - ctx.prevTime;
				
				var fx = input.bullet;
				
				if (shortestPath)
				{
					seek_shortest(delta, fx,ctx);
				}
				else
				{
					seek(delta, fx,ctx);
				}
				
				//checkBlock
				if(markAsFlyBullet && new ShieldHitTestJob(fx.host,fx.position,ctx.position,fx.radius).HitTest())
				{
					fx.stopped = true;
				}
				else
				{
					fx.MoveTo(ctx.position);

					BulletAction.UpdateRotate(ctx.velocity, fx);
				}

				if (fx.stopped || 
				    input.now > ctx.dueTime ||
				    (ctx.position - ctx.GetPosition(seekTarget)).magnitude < arriveThreshhold)
				{
					ctx.status= CompStatus.COMPLETE;
				}

				ctx.prevTime = input.now;
			}

			return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
		}
		

		void seek(double delta,IBullet bullet,Context ctx)
		{
			var scale = bullet.timeScale.GetScale(speedScaleType);
			
			float fdelta = (float) delta;


			float time = fdelta * scale;
			Vector3 dist_pos = ctx.GetPosition(seekTarget) - ctx.position;

			// The wanted velocity points at the goal at maxSpeed. Its difference from the current
			// velocity is capped with Truncate at maxForce and divided by mass, so a larger mass
			// turns more slowly.
			Vector3 dv = dist_pos.normalized * maxSpeed;
			Vector3 desireVelocity = dv - ctx.velocity;

			desireVelocity = desireVelocity.Truncate(maxForce) / mass;

			ctx.velocity = (ctx.velocity + desireVelocity).Truncate(maxSpeed);

			var displacement = ctx.velocity * time;

			ctx.position = ctx.position+ displacement;
		}

		void seek_shortest(double delta,IBullet bullet,Context ctx)
		{
			var scale = bullet.timeScale.GetScale(speedScaleType);
			
			float fdelta = (float) delta;
			var time = fdelta * scale;

			var targetPos = ctx.GetPosition(seekTarget);
			
			var dist_pos = targetPos- ctx.position;

			var truncateDist = dist_pos.Truncate(maxSpeed);

			ctx.velocity = truncateDist;
			var displacement = ctx.velocity * time;
			
			
			// Snaps to the goal instead of overshooting: with 0.5 units left and a 0.8-unit step,
			// the position becomes the goal.
			if (displacement.magnitude > dist_pos.magnitude)
			{
				ctx.position = targetPos;
			}
			else
			{
				ctx.position =ctx.position+ displacement;
			}
		}
	}
}
