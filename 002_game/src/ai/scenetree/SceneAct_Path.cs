/*
 * Moves the host, or the scene's follow target when forHost is set, along a waypoint path found by
 * instance id, and can repeat the path as a loop or a ping-pong. OnStart checks the path and calls
 * prepare_go, which builds a pooled RVO or 3D move runner, snaps the mover to the first waypoint
 * and starts it. OnUpdate ticks the runner; when a leg ends, on_way_complete either schedules the
 * next leg through the WAIT status and moveTime or completes the node. Pause and resume go through
 * pauseMode, so movement restarts only resumeInterval after the pause began.
 */
using game.ai.auxliliary;
using game.ai.runner;
using game.manager;
using game.mono.mono;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.tween;
using UnityEngine;
using game.ai.entity;

namespace game.ai.scenetree
{
    public sealed class SceneAct_Path:SceneActBase
    {
        public int path;
        public float speed;
        public bool forHost;
        public bool useModelSpeed;
        public TweenWrapMode wrapMode;
        /// <summary>
        /// Delay between the end of one leg and the start of the next.
        /// </summary>
        public float interval;
        /// <summary>
        /// Number of legs to run when a wrap mode is set; -1 repeats without end.
        /// </summary>
        public int loops;
        public bool useRvo; // RVO or 3D path
        public float resumeInterval;  //动画到位后延时开始移动
        
        
        private class Context:BTContext
        {
            /// <summary>
            /// Kept across runs of the same context, so the instance id lookup is only repeated
            /// when the stored path is gone.
            /// </summary>
            internal PathWayPoint_Dll path;
            internal MoveRunner_Path runner;
            internal game.ai.entity.IModelEntity player;
            internal int currentLoops;
            /// <summary>
            /// Direction of the next leg, passed to GetWaypoint3D; true starts from the head of the
            /// path.
            /// </summary>
            internal bool head2Tail;

            /// <summary>
            /// Tail position of the path, the spot Quick mode uses whatever the current direction.
            /// </summary>
            internal Vector3 dst;
            internal PauseMode pauseMode = PauseMode.None;

            internal double pauseTime;
            
            internal double moveTime = -1;
            
            internal void Clear(){
            
                if (runner != null) {
                    runner.Exit();
                    runner = null;
                }
            }
            
            protected override void Clean(){
                base.Clean();
                Clear();
                player = null;
                path = null;
                currentLoops = 0;
                moveTime = -1;
                head2Tail = false;
                dst=Vector3.zero;
                pauseMode = PauseMode.None;
                pauseTime = 0;
            }
        }

        private enum PauseMode
        {
            None,
            Pause,
            WaitResume
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);

            if (!ctx.path) {
                ctx.path = GameObjectUtils.InstanceIdToObject<PathWayPoint_Dll>(path);
            }

            if (!ctx.path) {
                GlobalLogger.Error($"InstanceId {path} is not a gameObject");
                ctx.status = CompStatus.FAILURE;
                return;
            }
            
            // A leg needs at least two waypoints.
            if (ctx.path.paths.Count < 2) {
                GlobalLogger.Error($"Path {path} has only one waypoint");
                ctx.status = CompStatus.FAILURE;
                return;
            }

            ctx.dst = ctx.path.tailPos;
            ctx.pauseTime = 0;
            ctx.pauseMode = PauseMode.None;
            
            ctx.head2Tail = true;
            ctx.currentLoops = 0;
            

            // With forHost, a follow target that is not an IModelEntity yields null, and the node
            // completes without moving.
            var target =forHost ? SceneCenter.followTarget as game.ai.entity.IModelEntity : input.host;

            if (target == null) {
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            
            ctx.player = target;

            if (input.mode == ProcessMode.Quick) {
                target.MoveTo(ctx.dst);
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            
            ctx.moveTime = input.now + interval;
            prepare_go(true,ctx);
        }

        private void prepare_go(bool head,Context ctx)
        {
            if (useRvo) {
                ctx.runner = MoveRunner_RVO.Get();
            }
            else {
                ctx.runner =MoveRunner_Path3D.Get();
            }

            ctx.runner.updateAnim = false;
            ctx.runner.blockAtEnd = false;
            var points=ctx.path.GetWaypoint3D(head);
            // The mover is snapped onto the first waypoint of the leg, so a ping-pong leg starts
            // exactly at the end the last leg reached.
            ctx.player.MoveTo(points[0]);

            // Host moves and model-speed moves follow the entity's own speed; otherwise the fixed
            // speed field is used.
            if (forHost || useModelSpeed) {
                var source = new SpeedSource { entity = ctx.player, origin = ctx.player.speed };
                ctx.runner.Set(ctx.player, source);
            }
            else ctx.runner.Set(ctx.player, new FixSpeedSource(speed));
            
            ctx.runner.Preset(points,ctx.player.time.time);

            ctx.runner.Enter();
            
            ctx.status = CompStatus.RUNING;

           
        }

        private static void quick_stop(Context ctx)
        {
            ctx.player.MoveTo(ctx.dst);
            ctx.status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);

            // A start that ended before a player was taken has nothing to move.
            if (input.mode == ProcessMode.Quick && ctx.player != null) {
                quick_stop(ctx);
            }
                        
            // This runs before the RUNING check, so a leg started here is also ticked in the same
            // update.
            if (ctx.status == CompStatus.WAIT && input.now > ctx.moveTime) {
                prepare_go(ctx.head2Tail,ctx);
            }

            if (ctx.status == CompStatus.RUNING) {
                switch (ctx.pauseMode) {
                case PauseMode.None:
                    ctx.runner.Tick(input.now);
                    if (ctx.runner.Done) on_way_complete(ctx,input.now);
                    break;
                case PauseMode.Pause:
                    break;
                case PauseMode.WaitResume:
                    try_resume(ctx,input);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
                }

                
            }

            // Only COMPLETE maps to Success and FAILURE to Failure; WAIT between legs stays Running.
            return ctx.status == CompStatus.RUNING || ctx.status == CompStatus.WAIT ? BehaviorStatus.Running : 
                ctx.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Failure;
        }

        private void on_way_complete(Context ctx,double now)
        {
            ctx.Clear();
            
            if (wrapMode != TweenWrapMode.None) {
                ctx.currentLoops++;
                // Example with loops 3 and PingPong: the legs that end with currentLoops 1 and 2
                // each reverse direction, and the third leg reaches 3 and completes; other wrap
                // modes restart from the head each time.
                if (ctx.currentLoops < loops || loops == -1) {
                    if (wrapMode == TweenWrapMode.PingPong) {
                        ctx.head2Tail = !ctx.head2Tail;
                    }
                    else ctx.head2Tail = true;

                    ctx.moveTime = now + interval;
                    ctx.status = CompStatus.WAIT;
                }
                else {
                    on_all_complete(ctx);
                }
            }
            else {
                on_all_complete(ctx);
            }
        }

        private static void on_all_complete(IBTContext ctx)
        {
            ctx.status = CompStatus.COMPLETE;
        }

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            // Repeated pause calls pause the runner only once, but each call moves pauseTime to
            // the latest time.
            if (ctx.pauseMode != PauseMode.Pause) {
                ctx.pauseMode = PauseMode.Pause;
                new AnimatorSetJob().SetBool(input.host,AnimatorType.IsRunning,false);
               if(ctx.runner != null) ctx.runner.Pause();
            }
            ctx.pauseTime = input.now;
        }

        private void try_resume(Context ctx,SceneInput input)
        {
            if(ctx.pauseMode != PauseMode.WaitResume) return;
            // The wait is measured from pauseTime, not from the resume: paused at 10 with
            // resumeInterval 0.5, a resume at 10.2 restarts movement on the first update at 10.5
            // or later, while a resume at 12 restarts on the next update.
            if (input.now - ctx.pauseTime < resumeInterval) {
                return;
            }
            ctx.pauseMode = PauseMode.None;
            if (ctx.runner != null) ctx.runner.Resume();
            new AnimatorSetJob().SetBool(input.host,AnimatorType.IsRunning,true);

        }

        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            // The run animation stays off until try_resume restarts the runner.
            new AnimatorSetJob().SetBool(input.host,AnimatorType.IsRunning,false);
            ctx.pauseMode = PauseMode.WaitResume;
        }
    }
}
