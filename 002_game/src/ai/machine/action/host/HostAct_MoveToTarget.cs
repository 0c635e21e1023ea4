/*
 * Moves the host entity along a navigation path toward its current target. Start fails at once if
 * there is no target, or turns to face the target and fails if it is already close enough.
 * Otherwise it sets the running animation, finds a path and starts the first segment. Each segment
 * runs as a jump tween or a waypoint mover, and Tick starts the next segment when one is done. The
 * found path is also handed to a HostTaskManager task. Every ending, including arrival, reports
 * FAILURE.
 */
using game.ai.entity;
using game.ai.machine.action.htask;
using game.ai.runner;
using game.mono.data;
using pure.behavior;
using pure.database.structure.tree;
using pure.entity.interfaces;
using pure.physic;
using pure.ticker;
using pure.stateMachine.interfaces;
using pure.stateMachine.machine;
using pure.utils.animation;
using UnityEngine;
using C = game.ai.auxliliary.SpeedSource;

namespace game.ai.machine.action.host
{
    public class HostAct_MoveToTarget : CpxAction
    {
        public float threshold;
        public int notifyCommand = -1;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            GetContext<Context>(input).Start(input.GetEntity<IModelEntity>(), input.now);
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var context = GetContext<Context>(input);
            context.Tick(input.now);
            return context.status.Get();
        }

        private sealed class Context : RpxContext
        {
            public Context()
            {
            }

            /// <summary>
            /// The speed source handed to waypoint runners; its origin is refreshed from
            /// model.speed on every tick, so speed changes apply mid-segment.
            /// </summary>
            private readonly C _source=new C();
            
            private IRunner _runner;

            private HostTask _task;
            /// <summary>
            /// Index of the next segment to run; only Clean resets it to zero.
            /// </summary>
            private int _currentIndex;
            private NavCppPath[] _path;
            private IModelEntity _target;
            private IModelEntity _model;
            
          
            /// <summary>
            /// _model must be set before is_arrive runs, because that check reads _model.position.
            /// </summary>
            internal void Start(IModelEntity model,double now)
            {
                _model = model;
                _target = model.targets.Get(TargetType.Current);
                if (_target == null)
                {
                    status = CompStatus.FAILURE;
                    return;
                }
                // Already in range: the entity turns to the target and the action ends without
                // moving.
                if (is_arrive())
                {
                    model.LookAt(_target);
                    status = CompStatus.FAILURE;
                }
                else
                {
                    new AnimatorSetJob().SetInt(model, AnimatorType.Block, 0);
                    new AnimatorSetJob().SetBool(model, AnimatorType.IsRunning, true);
               
                    _source.origin = model.speed;
                    _source.entity = model;
                    // RUNING is set before find_path, because find_path may still replace it with
                    // FAILURE.
                    status = CompStatus.RUNING;
                    find_path(now);
                }
            }


            private void find_path(double now)
            {
                var dest = get_position();
                var ctx = new PathFindContext()
                        {
                                source = _model.position,
                                destiny = dest,
                                radius = _model.radius,
                                loopAdd = _model.data.pathFindLoopAdd,
                        };
                NavCppPath[] os;
                var rv = _model.navScene.FindPath(ctx, out os);
                // Success is tested as a flag bit, so the result may carry other flags. An empty
                // path fails even when that bit is set.
                if ((rv & PathFoundResult.Success) == 0 || os.Length == 0)
                {
                    status = CompStatus.FAILURE;
                }
                else
                {
                    set_path(os);
                    process_next(now);
                }
            }


            /// <summary>
            /// The previous task's paths are cleared before a new task is peeked; with no task, the
            /// path is still kept locally.
            /// </summary>
            private void set_path(NavCppPath[] os)
            {
                clear_task();
                _task = HostTaskManager.Peek();

                if (_task != null)
                {
                    _task.paths = os;
                }

                _path = os;
            }

            private Vector3 get_position()
            {
                var aux = _target.GetAttach<IAuxSidePosition>();
                return aux == null ? _target.position : aux.position;
            }


            /// <summary>
            /// With a side position, arrival means coming within 0.1 of it; a distance of 0.05
            /// counts as arrived. Without one, arrival uses the target's nearbyData range, and with
            /// no nearbyData arrival comes only from reaching the end of the path.
            /// </summary>
            private bool is_arrive()
            {
                var aux = _target.GetAttach<IAuxSidePosition>();
                if (aux != null)
                {
                    var ap = aux.position;
                    var op = _model.position;
                    var delta = ap - op;
                    return delta.magnitude < 0.1f;
                }

                var nearbyData = _target.nearbyData;
                return nearbyData != null && nearbyData.range.InRange(_model.position, _target.position);
            }

            internal void Tick(double now)
            {
                if (status != CompStatus.RUNING)
                {
                    return;
                }


                // If the current target changes, the move is abandoned.
                if (_model.targets.Get(TargetType.Current) != _target)
                {
                    status = CompStatus.FAILURE;
                    return;
                }

                if (_runner != null)
                {
                    _source.origin = _model.speed;
                    _runner.Tick(now);
                    if (_runner.Done)
                    {
                        process_next(now);
                    }
                }

                // Arrival is checked on every tick, so the move can stop partway through a
                // segment; clear_runner in Clean exits that runner.
                if (is_arrive())
                {
                    on_arrive();
                }
            }

            /// <summary>
            /// Exits the old runner and takes the segment at _currentIndex, then advances the
            /// index. With two segments, Start runs index 0 and a later tick runs index 1; when
            /// that runner is done, the index equals Length and on_arrive ends the action.
            /// </summary>
            private void process_next(double now)
            {
                clear_runner();

                if (_currentIndex < _path.Length)
                {
                    var p = _path[_currentIndex++];
                    // A jumpId other than -1 marks a jump link, which runs as a tween instead of a
                    // waypoint walk.
                    if (p.jumpId != -1)
                    {
                        var r = TweenJumpRunner.Get();
                        r.Set(_model, p);
                        r.Enter();
                        _runner = r;
                    }
                    else
                    {
                        _source.entity = _model;
                        var r = MoveRunner_Path3D.Get();
                        r.updateAnim = false;
                        
                        r.Set(_model, _source);
                        r.Preset(p.GetWaypoints(), now);
                        r.Enter();
                        _runner = r;
                    }

                    if (_runner != null)
                    {
                        // The new runner advances on the same tick it is created, so no frame
                        // passes without movement.
                        _runner.Tick(now);
                    }
                }
                else
                {
                    on_arrive();
                }
            }

            /// <summary>
            /// Arrival reports FAILURE, the same status as the error exits, so callers cannot tell
            /// the two apart by status.
            /// </summary>
            private void on_arrive()
            {
                status = CompStatus.FAILURE;
            }

            private void clear_runner()
            {
                if (_runner != null)
                {
                    _runner.Exit();
                    _runner = null;
                }
            }

            private void clear_task()
            {
                if (_task != null)
                {
                    _task.paths = null;
                }

                _task = null;
            }

            /// <summary>
            /// Resets every per-run field, so the next Start begins at segment 0 with no runner,
            /// task or target.
            /// </summary>
            protected override void Clean()
            {
                clear_runner();
                clear_task();
                _currentIndex = 0;
                _path = null;
                _source.Reset();
                _target = null;
                _model = null;
            }
        }
    }
}
