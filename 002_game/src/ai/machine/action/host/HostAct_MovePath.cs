/*
 * Moves the host along a nav path to the blackboard destination, one path segment at a time.
 * OnStart sets the running animation, fills the speed source and calls sync_findpath, which
 * completes at once when there is no destination or no path in the scene. Otherwise Context stores
 * the segments and links them to the current host task. MoveNext then starts a jump or waypoint
 * runner for each segment, and Tick drives the runner and advances when it is done. After the last
 * segment the action completes and resets MOVE_MODE.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.machine.action.htask;
using game.ai.runner;
using game.physic;
using pure.physic;
using pure.stateMachine.machine;
using pure.behavior;
using pure.database.structure.tree;
using pure.ticker;
using pure.utils.animation;
using UnityEngine;


namespace game.ai.machine.action.host
{
    
    /// <summary>
    /// 路径移动
    /// </summary>
    public class HostAct_MovePath:CpxAction
    {
        
        private sealed class Context : RpxContext
        {
            
            private IRunner _runner;
            private int _currentIndex;
            private NavCppPath[] _path;
            private HostTask _task;

            /// <summary>
            /// This is passed to waypoint runners, and its origin is refreshed from model.speed
            /// each tick so that speed changes apply mid-segment.
            /// </summary>
            internal readonly SpeedSource source = new SpeedSource();
            
            /// <summary>
            /// Must run before MoveNext, which reads _path. The previous task loses its paths
            /// before the current task from HostTaskManager.Peek receives the new array.
            /// </summary>
            internal void SetPath(NavCppPath[] os)
            {
                clear_task();
                _task = HostTaskManager.Peek();
                if (_task != null)
                {
                    _task.paths = os;
                }
                _path = os;
            }

            /// <summary>
            /// Exits any running runner and detaches the paths from the task, so neither outlives
            /// the context.
            /// </summary>
            protected override void Clean()
            {
                _currentIndex = 0;
                clear_runner();
                _runner = null;
                _path = null;
                clear_task();
            }

            private void clear_task()
            {
                if (_task != null)
                {
                    _task.paths = null;
                    _task = null;
                }
            }
            
            private void clear_runner()
            {
                if (_runner != null)
                {
                    _runner.Exit();
                    _runner = null;
                }
            }

            internal void Tick(CpxInput input)
            {
                var model = input.GetEntity<IModelEntity>();
                if (_runner != null)
                {
                    source.origin = model.speed;
                    _runner.Tick(input.now);
                    if (_runner.Done)
                    {
                        MoveNext(input);
                    }
                }
            }

            internal void MoveNext(CpxInput input)
            {
                clear_runner();
                IModelEntity model = input.GetEntity<IModelEntity>();
                // Example: for three segments (walk, jump, walk), successive calls take indexes 0,
                // 1 and 2. The fourth call finds the index equal to Length and completes.
                if (_currentIndex < _path.Length)
                {
                    NavCppPath np = _path[_currentIndex++];
                    // A jumpId other than -1 marks a jump segment, which a tween jump runner plays
                    // instead of following waypoints.
                    if (np.jumpId != -1)
                    {
                        _runner = TweenJumpRunner.Get().Set(model, np);
                        _runner.Enter();
                    }
                    else
                    {
                        source.entity = model;
                        var runner = MoveRunner_Path3D.Get();
                        // The runner is told not to update animation, so the animator values set
                        // in OnStart are the only ones this action writes.
                        runner.updateAnim = false;
                        runner.Set(model, source);
                        runner.Preset(np.GetWaypoints(), input.now);
                        runner.Enter();
                        _runner = runner;    
                    }
                    
                    if (_runner != null)
                    {
                        // Ticking right away lets the new segment start moving on the same tick
                        // the previous one finished.
                        _runner.Tick(input.now);
                    }
                }
                else
                {
                    status = CompStatus.COMPLETE;
                    input.GetParam().Reset(AIMachineParameter.MOVE_MODE);
                }
            }
        }


        public int notifyCommand;
        public float jumpIdleTime;
        
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var model = input.GetEntity<IModelEntity>();
            new AnimatorSetJob().SetInt(model, AnimatorType.Block, 0);
            new AnimatorSetJob().SetBool(model, AnimatorType.IsRunning, true);
            var ctx = GetContext<Context>(input);
            ctx.source.origin = model.speed;
            ctx.source.entity = model;
            ctx.status = CompStatus.RUNING;
            sync_findpath(input);
        }

        private void sync_findpath(CpxInput input)
        {
            var ctx = GetContext<Context>(input);
            IModelEntity me = input.GetEntity<IModelEntity>();
            if (!input.blackboard.TryGet(AIMachineParameter.BB_DESTINY, out Vector3 dst))
            {
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            PathFindContext pfc = new PathFindContext
            {
                source = me.position,
                destiny = dst,
                radius = me.radius,
                loopAdd = me.data.pathFindLoopAdd,
            };
            PathFoundResult result = me.navScene.FindPath(pfc, out NavCppPath[] ps);
            // A path counts only with the FoundInScene flag and at least one segment.
            if ((result& PathFoundResult.FoundInScene) == 0 || ps.Length == 0)
            {
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            ctx.SetPath(ps);
            ctx.MoveNext(input);
        }
        


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                ctx.Tick(input);
            }
            return ctx.status.Get();
        }
        
    }
}
