/*
 * Moves the host toward a point offset from its target. OnStart picks the target, places a
 * destination at a random angle and distance around it, and then either completes at once or
 * stores a coroutine in the per-input Context. OnUpdate advances that coroutine one step per call.
 * The coroutine waits for an asynchronous path search, then drives a path runner (RVO or normal)
 * until the runner is done or the host comes within threshold. Context keeps the coroutine, the
 * speed source given to the runner, and the runner itself, so cleaning it mid-move exits the
 * runner.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.firefx.core;
using game.ai.firefx.input;
using game.ai.runner;
using pure.behavior;
using pure.database.structure.tree;
using pure.ticker;
using pure.utils.mathTools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace game.ai.firefx.action
{
    /// <summary>
    /// 朝目标前进
    /// </summary>
    public sealed class FireFxAct_MoveToTarget: FirefxAction
    {
        /// <summary>
        /// Per-input state carried from OnStart to OnUpdate.
        /// </summary>
        private class Context : BTContext
        {
            internal System.Collections.IEnumerator process;
            /// <summary>
            /// Speed source handed to the path runner; OnStart copies the speed field into it
            /// before each move.
            /// </summary>
            internal readonly FixSpeedSource source = new FixSpeedSource();

            /// <summary>
            /// Kept here so Clear can exit a runner that is still active when the context is
            /// cleaned.
            /// </summary>
            internal IRunner runner;

            /// <summary>
            /// Exits the runner and nulls it, so a second call does not exit it again.
            /// </summary>
            internal void Clear()
            {
                process = null;
                if (runner != null)
                {
                    runner.Exit();
                    runner = null;
                }
            }
            protected override void Clean()
            {
                base.Clean();
                Clear();
            }
        }
        public float speed;
        public Vector2 orient;
        public Vector2 distance;
        public float threshold;
        public bool rvo;
        protected override void OnStart(FireFxInput input, FireFxOutput output)
        {
            var context = GetContext<Context>(input);
            // RUNING until arrival; OnUpdate only reports Success once status becomes COMPLETE.
            context.status = CompStatus.RUNING;

            //根据目标点，朝着目标点移动
            var host = input.host;
            // presetTarget takes priority over the host's current target; with neither, the step
            // completes without moving.
            var target = input.ctrl.presetTarget ?? host.targets.Get(TargetType.Current);
            if (target == null)
            {
                context.status = CompStatus.COMPLETE;
                return;
            }
            //计算朝向
            var angle = target.orientation + Mathf.Lerp(orient.x, orient.y, host.nextRandom);
            //偏移距离
            var vect = VectorMath.Rotate(Vector3.forward, angle);
            // Distance is lerped between distance.x and distance.y by a random factor: distance
            // (2, 4) with a factor of 0.5 gives 3 units from the target.
            var dist = Mathf.Lerp(distance.x, distance.y, host.nextRandom);
            vect = vect.normalized * dist;
            var dst = target.position + vect;
            
            // Uses the full 3D distance, so a host already within threshold of the destination
            // completes without pathing.
            var diff = dst - host.position;
            //已到达
            if (diff.magnitude <= threshold)
            {
                context.status = CompStatus.COMPLETE;
                return;
            }
            context.source.speed = speed;
            // Calling the iterator method runs none of its body; the path search begins on
            // OnUpdate's first MoveNext.
            context.process = process(host, dst, context);
        }
        private IEnumerator process(IModelEntity me, Vector3 dst, Context ctx)
        {
            using (var handler = new AsyncPath())
            {
                var func = handler.finder;
                var wrap = func.Find(me, dst);
                while (!wrap.isDone) yield return null;
                if (wrap.error)
                {
                    // When the search fails the iterator ends, and OnUpdate marks the step
                    // COMPLETE, so a failed path still reports Success.
                    yield break;
                }
                IRunner runner;
                if (rvo)
                {
                    runner = PathRunner_RVO.Get();
                    ((PathRunner_RVO)runner).Set(me, ctx.source, wrap.path);
                }
                else
                {
                    runner = PathRunner_Normal.Get();
                    ((PathRunner_Normal)runner).Set(me, ctx.source, wrap.path);
                }
                // Stored before Enter so that Context.Clear can exit the runner if the behavior is
                // cleaned during the move.
                ctx.runner = runner;
                runner.Enter();
                while (true)
                {
                    // Ticks on the host's own clock. The loop stops on whichever comes first: the
                    // runner reporting Done, or the host within threshold of dst.
                    runner.Tick(me.time.time);
                    if (runner.Done) break;

                    var diff = me.position - dst;
                    if (diff.magnitude <= threshold)
                        break;
                    yield return null;
                }
                // Exits the runner and drops the process reference, so later OnUpdate calls skip
                // MoveNext and only read the COMPLETE status.
                ctx.Clear();
                ctx.status = CompStatus.COMPLETE;
            }
            yield break;
        }
        protected override BehaviorStatus OnUpdate(FireFxInput input, FireFxOutput output)
        {
            var ctx = GetContext<Context>(input);
            // With no process (no target, or already within range), status is COMPLETE from
            // OnStart and Success is returned straight away.
            var hasProcess = ctx.process != null;
            if (hasProcess && !ctx.process.MoveNext())
            {
                ctx.status = CompStatus.COMPLETE;
            }
            return ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }
}
