/*
 * Walks an NPC back to the position saved in the cached runner of one of its action trees. OnStart
 * checks that the tree for mode exists and allows BackTree, then either ends at once or creates a
 * path-finding iterator. OnUpdate steps that iterator through move_next until a path arrives, then
 * ticks an RVO path runner until it is done. The per-node Context holds the iterator, runner and
 * speed, so Clean can exit a live runner whatever status the node ends with.
 */
using System.Collections;
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.runner;
using game.mono.data;
using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.animation;
using pure.utils.mathTools;
using UnityEngine;
using pure.database.structure.tree;

namespace game.ai.machine.action.npc {
    
    
    
    public sealed class AIAct_BackActionTree : CpxAction {
        public ActionType mode;
        
        /// <summary>
        /// Per-input state kept between OnStart and OnUpdate; finding is non-null only while the
        /// path search is still pending.
        /// </summary>
        private sealed class Context : RpxContext {
            internal readonly SpeedSource source = new SpeedSource();
            internal PathRunner_RVO runner;
            internal SpeedData speedData;
            internal IEnumerator finding;

            protected override void Clean() {
                if (runner != null) {
                    runner.Exit();
                    runner = null;
                }

                finding = null;
            }
        }


        protected override void OnStart(CpxInput input, CpxOutput output) {
            IModelEntity model = input.GetEntity<IModelEntity>();
            Context ctx = GetContext<Context>(input);
            // model.targets.Back() runs before any check, so it takes effect even when the node
            // then fails or completes at once.
            model.targets.Back();
            ActionCollection lib = model.actionCollection;
            // Fails when there is no tree for mode in the Normal phase, or when its backMode lacks
            // the BackTree flag.
            if (!lib.TryGet(mode, ActionPhase.Normal, out var tree) || 
                (tree.backMode & BackMode.BackTree) == 0) {
                ctx.status = CompStatus.FAILURE;
                return;
            }

            var runner = lib.GetCachedRunner(tree);
            // No cached runner, or a squared 2D distance under 0.01 (closer than 0.1), counts as
            // already there: an offset of (0.05, 0.05) gives 0.005 and completes without moving.
            if (runner == null ||
                (runner.position - model.position).ToVec2().sqrMagnitude < 0.01) {
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            model.physic.TryGetSpeed(ActionMode.Back, out ctx.speedData);
            ctx.status = CompStatus.RUNING;

            // Only creates the iterator; nothing runs until move_next calls MoveNext from
            // OnUpdate.
            ctx.finding = find_path(model, ctx, runner.position);
        }


        private static IEnumerator find_path(IModelEntity model, Context ctx, Vector3 to) {
            using var finder = default(AsyncPath);
            var hander = finder.finder.Find(model, to);
            while (!hander.isDone) yield return null;
            if (hander.error) {
                hander.Log();
                // On a path error no runner is made and this node reports Failure.
                ctx.status = CompStatus.FAILURE;
                yield break;
            }

            ctx.source.entity = model;
            ctx.source.origin = ctx.speedData.speed;
            // Sets the running flag and then the speed mode on the animator before the runner
            // starts, using a fresh job for each call.
            var job = default(AnimatorSetJob);
            job.SetBool(model, AnimatorType.IsRunning, true);
            job = default(AnimatorSetJob);
            job.SetInt(model, AnimatorType.SpeedMode, ctx.speedData.speedMode);
            ctx.runner = PathRunner_RVO.Get();
            ctx.runner.Set(model, ctx.source, hander.path);
            ctx.runner.Enter();
            // Marks the search as over; move_next also clears finding when MoveNext returns false.
            ctx.finding = null;
        }

        private static void move_next(Context ctx, double now) {
            if (ctx.finding != null && !ctx.finding.MoveNext()) {
                ctx.finding = null;
            }

            // While the search is pending, or after it failed and left no runner, nothing is
            // ticked and the status set so far is returned.
            if (ctx.finding != null) return;
            if (ctx.runner == null) return;
            ctx.runner.Tick(now);
            // The runner is not exited here; Context.Clean exits it and drops it.
            if (ctx.runner.Done) {
                ctx.status = CompStatus.COMPLETE;
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            Context ctx = GetContext<Context>(input);
            move_next(ctx, input.now);
            return ctx.status.Get();
        }
    }
}
