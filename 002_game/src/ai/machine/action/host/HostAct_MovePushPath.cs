/*
 * Pushes the host in a straight line toward the blackboard destination, which is read once at
 * start, with no path finding. Context.Start caches the model and destination, sets the running
 * animation and faces the destination, or completes at once when there is none. Each running tick,
 * advance turns the elapsed time and the speed source into a step and pushes the model through the
 * nav scene. When advance returns false, on_complete resets MOVE_MODE and marks the action
 * complete.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.machine.action.htask;
using game.ai.runner;
using game.physic;
using pure.stateMachine.machine;
using pure.behavior;
using pure.database.structure.tree;
using pure.ticker;
using pure.utils.animation;
using UnityEngine;


namespace game.ai.machine.action.host
{

    /// <summary>
    /// 推挤前进
    /// </summary>
    public sealed class HostAct_MovePushPath:CpxAction
    {
        
        private sealed class Context : RpxContext
        {
           
            private IRunner _runner;
            private double _prevtime;

            private readonly SpeedSource _source = new SpeedSource();

            /// <summary>
            /// Read once in Start, so later blackboard changes do not redirect this run.
            /// </summary>
            private UnityEngine.Vector3 _destiny;
            private IModelEntity _model;

            internal void Start(CpxInput input)
            {
                _model = input.GetEntity<IModelEntity>();
                _source.origin = _model.speed;
                _source.entity = _model;
                _prevtime = input.now;
                status = CompStatus.RUNING;
                if (input.blackboard.TryGet(AIMachineParameter.BB_DESTINY, out _destiny))
                {
                    new AnimatorSetJob().SetInt(_model, AnimatorType.Block, 0);
                    new AnimatorSetJob().SetBool(_model, AnimatorType.IsRunning, true);
                    _model.LookAt(_destiny);
                }
                else
                {
                    on_complete(input);
                }
            }

            

            internal void OnUpdate(CpxInput input)
            {
                if (status == CompStatus.RUNING)
                {
                    if (!advance(input.now))
                    {
                        on_complete(input);
                    }
                    
                }
            }

            private void on_complete(CpxInput input)
            {
                input.GetParam().Reset(AIMachineParameter.MOVE_MODE);
                status = CompStatus.COMPLETE;
            }

            /// <summary>
            /// Returns false, ending the move, when there is no nav scene, the target is within 0.5,
            /// or the push fails or does not move the model. A step under 0.01 waits for later ticks.
            /// </summary>
            private bool advance(double now)
            {
                var ps = _model.navScene;
                if (ps == null) return false;
                Vector3 source = _model.position;
                var fv = _destiny - source;
                _source.origin = _model.speed;
                // Example: if the speed source yields 5 and 0.1 has elapsed, the step is 0.5; with
                // the target 0.3 away, the next line clamps it to 0.3.
                float dis = _source.Calculate() * (float)(now-_prevtime);
                
                if (dis > fv.magnitude) dis = fv.magnitude;
                // _prevtime is not advanced here, so elapsed time builds up across ticks until the
                // step reaches 0.01.
                if (dis < 0.01f) return fv.magnitude > 0.5f;
                _prevtime = now;
                if (fv.magnitude > 0.5f && ps.TryPush(source, fv.normalized, _model.radius, dis, out Vector3 fp) && fp != _model.position)
                {
                    _model.MoveTo(fp);
                    return true;
                }

                return false;
            }
            
            private void clear_runner()
            {
                if (_runner != null)
                {
                    _runner.Exit();
                    _runner = null;
                }
            }
            
            protected override void Clean()
            {
                clear_runner();

                // Start sets the status, model, speed origin and time again, so a context cleaned
                // here can be started afresh.
                status = CompStatus.COMPLETE;
                _source.Reset();
                _model = null;
            }
        }


        public int notifyCommand;
        

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.Start(input);
        }


        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.OnUpdate(input);
            return ctx.status.Get();
        }
    }
}
