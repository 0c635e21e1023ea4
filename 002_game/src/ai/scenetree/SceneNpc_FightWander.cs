/*
 * Moves the host forward, back, left or right relative to its facing for a random duration, with
 * RVO switched on. While moving, it keeps looking at its current target. OnStart saves the physics
 * status and picks the duration. OnUpdate steers on each tick. Context cleanup restores the saved
 * status and zeroes movement.
 */
using game.ai.entity;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine;
using pure.utils.animation;
using pure.physic;
using pure.utils.mathTools;
using game.ai.auxliliary;

namespace game.ai.scenetree {

	public sealed class SceneNpc_FightWander: SceneActBase {
		public DirectionMode dir;
		/// <summary>
		/// x and y bound the duration, in the same units as input.now. For example, (1, 3) with a
		/// random value of 0.5 gives 2.
		/// </summary>
		public Vector2 timeRange;
		public float speed;

		class Context: BTContext {
			internal readonly SpeedSource speedSource = new SpeedSource();
			internal PhysicStatus cache;
			internal double startTime;
			internal float duration;
			// 本次 wander 修改过的实体; clear 时按此字段恢复.
			internal IModelEntity entity;

			/// <summary>
			/// Restores the cached physics status, stops all velocity, and resets the direction
			/// animation to 0. Because entity is nulled first, the restore runs once per start.
			/// </summary>
			private void clear() {
				var e = this.entity;
				if(e == null) return;
				this.entity = null;
				try {
					e.physicStatus = cache;
					e.preferVelocity = Vector3.zero;
					e.velocity = Vector3.zero;
					e.maxSpeed = 0f;
					default(AnimatorSetJob).SetInt(e, AnimatorType.DirMode, 0);
					speedSource.entity = null;
				} finally {
					this.entity = null;
				}
			}

			protected override void Clean() {
				base.Clean();
				clear();
			}
		}

		protected override void OnStart(SceneInput input, SceneOutput output) {
			var ctx = GetContext<Context>(input);
			ctx.speedSource.entity = input.host;
			ctx.speedSource.origin = speed;
			ctx.startTime = input.now;
			// Lerp clamps its factor, so the duration always falls between timeRange.x and
			// timeRange.y.
			ctx.duration = Mathf.Lerp(timeRange.x, timeRange.y, input.host.nextRandom);

			var host = input.host;
			ctx.cache = host.physicStatus;
			// A copy of the current status with useRvo enabled. The original stays in cache for
			// clear to restore.
			host.physicStatus = new PhysicStatus(host.physicStatus) { useRvo = true };
			ctx.entity = host;

			ctx.status = CompStatus.RUNING;
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			var ctx = GetContext<Context>(input);
			// Timing out only marks COMPLETE. The host keeps its changed physics and velocity
			// until the context is cleaned.
			if(input.now - ctx.startTime > ctx.duration) {
				ctx.status = CompStatus.COMPLETE;
			}
			var host = input.host;
			if(ctx.status == CompStatus.RUNING) {
				var tgt = host.targets.Get(TargetType.Current);
				if(tgt != null) {
					host.LookAt(tgt);
				}
				float orient = host.localOrient;
				Vector3 it = VectorMath.Rotate(Vector3.forward, orient);
				// Direction index sent to the animator: 0 for none or forward, 1 for back, 2 for
				// left, 3 for right.
				var vl = 0;

				switch(dir) {
					case DirectionMode.None:
					case DirectionMode.Forward:
						vl = 0;
						break;
					case DirectionMode.Back:
						it *= -1;
						vl = 1;
						break;
					case DirectionMode.Left:
						// GetPerp of the 2D facing is used as left, and its negation as right.
						var leftVert = VectorMath.GetPerp(VectorMath.ToVec2(it));
						it = VectorMath.ToVec3(leftVert);
						vl = 2;
						break;
					case DirectionMode.Right:
						var rightVert = VectorMath.GetPerp(VectorMath.ToVec2(it));
						it = VectorMath.ToVec3(rightVert) * -1;
						vl = 3;
						break;
				}
				// IsRunning is true when the squared planar speed exceeds 0.001, which is a speed
				// above about 0.03.
				var etm = VectorMath.ToVec2(host.velocity).sqrMagnitude > 0.001f;
				default(AnimatorSetJob).SetInt(host, AnimatorType.DirMode, vl);
				default(AnimatorSetJob).SetBool(host, AnimatorType.IsRunning, etm);
				// The direction is scaled to length 100. maxSpeed is set next, from the speed
				// source.
				host.preferVelocity = it.normalized * 100f;
				host.maxSpeed = ctx.speedSource.Calculate();
			}
			return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
		}
	}
}
