/*
 * Moves the host along a navigation path to a position chosen from a target, and finishes once it
 * is close enough. OnStart gets the destination and the target object through DestinyLocation. In
 * Quick mode it teleports the host; otherwise it finds a path and starts a pooled PathRunner_RVO,
 * fed by a SpeedSource kept in the context. OnUpdate ticks the runner through update_runner until
 * the runner is done or the host is within threshold of either the destination or the target
 * object, and then on_complete releases the runner. All run state lives in the per-input Context.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.runner;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using pure.utils.animation;
using pure.utils.mathTools;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_GotoTarget:SceneActBase
    {
        public TargetObject targetObj;
        public float distance;
        public bool useModelSpeed;
        public float speed;  
        /// <summary>
        /// Arrival radius, compared squared against the 2D distance from ToVec2; with 0 no distance
        /// passes the strict less-than test, so only the runner finishing ends the move.
        /// </summary>
        public float threshold;
        public bool forceXAxis;

        private class Context:BTContext
        {
            /// <summary>
            /// Position returned by DestinyLocation, used for the arrival test and for the
            /// Quick-mode teleport in OnUpdate.
            /// </summary>
            internal Vector3 destiny;
            internal PathRunner_RVO runner;
            /// <summary>
            /// Target object from DestinyLocation; arriving near it also ends the move, and only a
            /// GameObject or IMovable is ever tested, any other value never counts.
            /// </summary>
            internal object dst;
            
            /// <summary>
            /// Reused across runs; OnStart overwrites its entity and origin each time a path is
            /// found.
            /// </summary>
            internal readonly SpeedSource speed=new SpeedSource();
            
            internal void Clear(){
                
                if (runner != null) {
                    runner.Exit();
                    runner = null;
                }
            }
            
            /// <summary>
            /// Runs when the context is torn down, so a move interrupted mid-path still exits its
            /// runner.
            /// </summary>
            protected override void Clean(){
                base.Clean();
                Clear();
            }
        }


        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var host = input.host;
            var ctx = GetContext<Context>(input);
            
            var local = new DestinyLocation(targetObj, distance, forceXAxis);
            // With no position found the node ends at once, and OnUpdate reports it as Success.
            if (!local.FindPosition(input, out var dest, out ctx.dst)) {
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            if (input.mode == ProcessMode.Quick) {
                host.MoveTo(dest);
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            ctx.destiny = dest;

            var findCtx = new PathFindContext() {
                source = host.position,
                destiny = dest,
                radius = host.radius,
                loopAdd = host.data.pathFindLoopAdd
            };

            // Only the HasPath bit is tested; a result without it ends the node as complete with
            // no movement.
            var ret = host.navScene.FindPath(findCtx, out var paths);
            var hasPath = (ret & PathFoundResult.HasPath) != 0;
            if (hasPath) {
                ctx.runner = PathRunner_RVO.Get();
                ctx.speed.entity = host;
                // Model speed uses the physics speed for the host's current mode on Aux_Npc hosts
                // and also pushes that speed mode to the animator; any other host falls back to
                // host.speed.
                if (useModelSpeed) {
                    if (host.data is Aux_Npc npc && host.physic.TryGetSpeed(host.mode,out var speedData)) {
                        ctx.speed.origin = speedData.speed;
                        new AnimatorSetJob().SetInt(host, AnimatorType.SpeedMode, speedData.speedMode);
                    }
                    else {
                        ctx.speed.origin = host.speed;
                    }
                }
                else {
                    ctx.speed.origin = speed;
                }
                ctx.runner.Set(input.host, ctx.speed, paths);
                ctx.runner.Enter();
                ctx.status = CompStatus.RUNING;
            }
            else {
                ctx.status = CompStatus.COMPLETE;
            }
        }

        private bool arrive_destiny(IMovable host, Vector3 dst)
        {
            var diff = host.position - dst;
            var mag = diff.ToVec2().sqrMagnitude;

            // The squared compare avoids a square root: threshold 0.5 gives 0.25, so a host 0.4
            // away (0.16) has arrived.
            return mag < threshold.Sqr();
        }

        private bool arrive_destiny(IMovable host, object dst)
        {
            Vector3 pos;
            switch (dst) {
                case null:
                    return false;
                case GameObject go:
                    pos = go.transform.position;
                    break;
                case IMovable movable:
                    pos = movable.position;
                    break;
                default:
                    return false;
            }

            var diff= host.position - pos;
            var mag = diff.ToVec2().sqrMagnitude;
            return mag < threshold.Sqr();            
        }
        
        private void update_runner(IMovable host,Context ctx,double now)
        {
            var mover = ctx.runner;
            if (mover == null) return;
            mover.Tick(now);
            // Any one of the three checks ends the node: the runner finishing, reaching the
            // destination point, or reaching the target object.
            var complete = false;
            if (mover.Done) {
                complete = true;
            }
            else if (arrive_destiny(host,ctx.destiny)) {
                complete = true;
            }
            else if (arrive_destiny(host, ctx.dst)) {
                complete = true;
            }
            
            if (complete) {
                on_complete(ctx);
            }
        }
        
        private static void on_complete(Context ctx) {
            ctx.status = CompStatus.COMPLETE;
            ctx.Clear();
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING) {
                // Quick mode during a move snaps straight to the stored destination instead of
                // finishing the path.
                if (input.mode == ProcessMode.Quick) {
                    input.host.MoveTo(ctx.destiny);
                    ctx.status = CompStatus.COMPLETE;
                }
                else update_runner(input.host,ctx,input.now);            
            }
            // Any status other than RUNING, including COMPLETE, is reported as Success.
            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }
    }
}
