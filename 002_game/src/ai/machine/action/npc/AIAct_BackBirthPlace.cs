/*
 * Sends an NPC back to its birth point when its Idle action tree allows BackBirth. OnStart marks
 * the node Complete first, so every early return (not an Aux_Npc, no back permission, already
 * within 0.5 of the birth point) ends it at once. Otherwise it sets up the back speed and a
 * path-finding iterator and marks the node Running. tick advances the iterator on each update,
 * then ticks the runner once one exists and exits it when done; a path error ends the node as
 * Complete, not as a failure.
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
    public class AIAct_BackBirthPlace : CpxAction {
        
        /// <summary>
        /// State for one run; Clean exits any runner still active and resets the speed source so
        /// the next run starts fresh.
        /// </summary>
        private sealed class Context : RpxContext {
            internal readonly SpeedSource speed = new SpeedSource();
            internal PathRunner_RVO runner;
            internal Vector3 destiny;
            internal SpeedData speedData;
            internal IEnumerator process;

            protected override void Clean() {
                if (runner != null) {
                    runner.Exit();
                    runner = null;
                }

                process = null;
                speed.Reset();
            }
        }


        private static IEnumerator find_path(Context ctx, IModelEntity model) {
            using var finder = default(AsyncPath);
            var handler = finder.finder.Find(model, ctx.destiny);
            while (!handler.isDone) yield return null;
            if (handler.error) {
                ctx.status = CompStatus.COMPLETE;
                handler.Log();
                yield break;
            }

            var job = default(AnimatorSetJob);
            job.SetBool(model, AnimatorType.IsRunning, true);
            job = default(AnimatorSetJob);
            job.SetInt(model, AnimatorType.SpeedMode, ctx.speedData.speedMode);
            ctx.speed.entity = model;
            ctx.runner = PathRunner_RVO.Get();
            ctx.runner.Set(model, ctx.speed, handler.path);
            ctx.runner.Enter();
        }

        protected override void OnStart(CpxInput input, CpxOutput output) {
            var ctx = GetContext<Context>(input);
            // Default outcome for every early return below.
            ctx.status = CompStatus.COMPLETE;
            IModelEntity model = input.GetEntity<IModelEntity>();
            model.targets.Back();
            if (!(model.data is Aux_Npc aux)) return;

            if (!should_return(model)) return;
            ctx.destiny = aux.birthPoint;
            const float range = 0.5f;
            // Compares squared distances: 0.5 squared is 0.25, so a point 0.4 away (0.16) counts
            // as reached, while one 0.6 away (0.36) starts a path search.
            if ((ctx.destiny - model.position).sqrMagnitude < range.Sqr()) return;
            model.physic.TryGetSpeed(ActionMode.Back, out ctx.speedData);
            ctx.speed.entity = model;
            ctx.speed.origin = ctx.speedData.speed;
            ctx.status = CompStatus.RUNING;
            ctx.process = find_path(ctx, model);
        }

        private static bool should_return(IModelEntity model) {
            // Whether to go back is read from the Idle tree, not from the tree the NPC is running
            // now; with no Idle tree the NPC stays put.
            if (!model.actionCollection.TryGet(ActionType.Idle, ActionPhase.Normal, out var data)) {
                return false;
            }

            return (data.backMode & BackMode.BackBirth) != 0;
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var data = GetContext<Context>(input);
            tick(data, input);
            return data.status.Get();
        }

        private static void tick(Context ctx, CpxInput input) {
            // Stops all work once the node is no longer Running, including after a path error has
            // set it Complete.
            if (ctx.status != CompStatus.RUNING) return;
            if (ctx.process != null && !ctx.process.MoveNext()) {
                ctx.process = null;
            }

            // Either the search is still pending or it ended with an error.
            if (ctx.runner == null) {
                return;
            }

            ctx.runner.Tick(input.now);
            if (ctx.runner.Done) {
                // The runner is exited as soon as it is done, so Clean later finds it null.
                ctx.runner.Exit();
                ctx.runner = null;
                ctx.status = CompStatus.COMPLETE;
            }
        }
    }
}
