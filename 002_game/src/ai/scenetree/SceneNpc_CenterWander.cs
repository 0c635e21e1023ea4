/*
 * Walks the host to a random point inside a square around a target, using path finding and an RVO
 * path runner. OnStart finds the center and picks the point. In Quick mode it teleports there;
 * otherwise it starts a runner. OnUpdate ticks the runner until it reports Done or the host is
 * near enough. Context cleanup exits any runner still alive.
 */
using game.ai.entity;
using game.ai.runner;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using UnityEngine;
using pure.utils.debug;
using pure.utils.mathTools;
using pure.utils.animation;
using game.ai.auxliliary;

namespace game.ai.scenetree {
	public sealed class SceneNpc_CenterWander: SceneActBase {
		public TargetObject target;
		/// <summary>
		/// Half-width of the square: each horizontal offset lies in [-radius, radius].
		/// </summary>
		public float radius;
		public float speed;
		/// <summary>
		/// When true, speed comes from the host's physics speed data if available, otherwise from
		/// host.speed, and the speed field is ignored.
		/// </summary>
		public bool useModelSpeed;

		class Context: BTContext {
			internal readonly SpeedSource speed = new SpeedSource();
			internal Vector3 destiny;
			internal PathRunner_RVO runner;

			/// <summary>
			/// Exits and drops the runner. A second call does nothing because runner is then null.
			/// </summary>
			internal void Clear() {
				if(runner != null) {
					runner.Exit();
					runner = null;
				}
			}

			protected override void Clean() {
				base.Clean();
				Clear();
			}
		}

		protected override void OnStart(SceneInput input, SceneOutput output) {
			IModelEntity host = input.host;
			var ctx = GetContext<Context>(input);
			// A missing target logs an error and completes at once, so the node succeeds without
			// moving.
			if(!target.TryGet(host, out var hd)) {
				GlobalLogger.Error($"No target found at {target.mode} {target.id}");
				ctx.status = CompStatus.COMPLETE;
				return;
			}
			var center = hd is GameObject go ? go.transform.position : ((IMovable)hd).position;
			// Lerp maps each random value along [-radius, radius]. For example, radius 4 and a
			// random value of 0.25 give an offset of -2 on that axis.
			var offset = new Vector3(Mathf.Lerp(-radius, radius, host.nextRandom), 0, Mathf.Lerp(-radius, radius, host.nextRandom));
			center += offset;
			// Quick mode teleports straight to the point instead of pathing.
			if(input.mode == ProcessMode.Quick) {
				input.host.MoveTo(center);
				ctx.status = CompStatus.COMPLETE;
				return;
			}
			ctx.destiny = center;
			var context = new PathFindContext {
				source = host.position,
				destiny = center,
				radius = host.radius,
				loopAdd = host.data.pathFindLoopAdd
			};
			var flag = host.navScene.FindPath(context, out var path);
			// Only the PathFlag bit of the result decides success. With no path, the node
			// completes without moving.
			var suc = (flag & PathFoundResult.PathFlag) != 0;
			if(suc) {
				ctx.runner = PathRunner_RVO.Get();
				ctx.speed.entity = host;
				if(useModelSpeed) {
					if(host.physic.TryGetSpeed(out var md)) {
						ctx.speed.origin = md.speed;
						// Also writes the model's speedMode to the animator, so the animation
						// matches the chosen speed.
						default(AnimatorSetJob).SetInt(host, AnimatorType.SpeedMode, md.speedMode);
					} else {
						ctx.speed.origin = host.speed;
					}
				} else {
					ctx.speed.origin = speed;
				}
				ctx.runner.Set(input.host, ctx.speed, path);
				ctx.runner.Enter();
				ctx.status = CompStatus.RUNING;
			} else {
				ctx.status = CompStatus.COMPLETE;
			}
		}

		/// <summary>
		/// Tests the squared length of the ToVec2 projection of the offset against 0.3, so the host
		/// counts as arrived within about 0.55 units.
		/// </summary>
		private static bool arrive_destiny(IMovable host, Vector3 dst) {
			var dif = host.position - dst;
			var dstSq = VectorMath.ToVec2(dif).sqrMagnitude;
			return dstSq < 0.3;
		}

		private static void update_runner(IMovable host, Context ctx, double now) {
			var runner = ctx.runner;
			if(runner == null) return;
			runner.Tick(now);
			var done          = runner.Done;
			var arrivedByPos  = arrive_destiny(host, ctx.destiny);
			// Either condition ends the walk. The host can finish before the runner reports Done
			// if it already stands inside the threshold.
			if(done || arrivedByPos) {
				on_complete(ctx);
			}
		}

		/// <summary>
		/// Clearing exits the runner so it stops driving the host once the node completes.
		/// </summary>
		private static void on_complete(Context ctx) {
			ctx.status = CompStatus.COMPLETE;
			ctx.Clear();
		}

		protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output) {
			var ctx = GetContext<Context>(input);
			if(ctx.status == CompStatus.RUNING) {
				// Switching to Quick mid-walk snaps the host to the destination and finishes.
				if(input.mode == ProcessMode.Quick) {
					input.host.MoveTo(ctx.destiny);
					ctx.status = CompStatus.COMPLETE;
				} else {
					update_runner(input.host, ctx, input.now);
				}
			}
			// Every non-running status reports Success, including the missing-target and no-path
			// cases.
			return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
		}
	}
}
