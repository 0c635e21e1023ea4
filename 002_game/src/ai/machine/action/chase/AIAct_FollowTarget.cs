/*
 * Keeps an assisting entity at a fixed offset from the entity it follows. Start clears the current
 * target, reads the follow target and the assist data, fixes the offset once, and starts a
 * ChaseRunner that uses this context for its destination and arrival test. Each destination
 * request adds the offset to the target's current position and stores the result. Arrival means
 * being within one unit of that stored point.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.runner;
using game.mono.data;

using pure.behavior;
using pure.stateMachine.machine;

using UnityEngine;
using pure.database.structure.tree;

namespace game.ai.machine.action.chase {
    public class AIAct_FollowTarget : CpxAction {
        public float interval;  // 寻路间隔
        public float threshold; // 目标移动一定距离 重新寻路

        protected override void OnStart(CpxInput input, CpxOutput output) {
            GetContext<Context>(input).Start(input, interval, threshold);
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = GetContext<Context>(input);
            ctx.OnUpdate(input.now);
            return ctx.status.Get();
        }

        class Context : RpxContext, IDestinyCaculator, IArriveDeterminat {
            ChaseRunner _runner;
            IModelEntity _target;
            AssistData _assist;
            Vector3 _forcast;
            Vector3 _offset;
            IModelEntity _model;

            internal void Start(CpxInput input, float interval, float threshold) {
                _model = input.GetEntity<IModelEntity>();
                // The current target is cleared on entering follow, and only the follow target is
                // used afterwards.
                _model.targets.Set(TargetType.Current, null);
                _target = _model.targets.Get(TargetType.Follow);
                _assist = _model.data.assist;
                if (_assist == null) {
                    // Entities without assist data cannot follow, so Start throws instead of
                    // running.
                    throw new System.Exception("follow only use for npc");
                }
                _runner = ChaseRunner.Get().Set(_model, _target)
                    .SetDestinyCalculator(this)
                    .SetReachCheck(this)
                    .Set(interval, threshold, true);
                // The offset is computed once from the assist placement point relative to the
                // target and stays constant. For example, placement (3,0,1) with the target at
                // (1,0,1) gives an offset of (2,0,0).
                _offset = _assist.CalcPosition(_target, _model.radius, _model.randomSeed) - _target.position;
                _runner.Enter();
                status = CompStatus.RUNING;
            }

            internal void OnUpdate(double now) {
                if(status == CompStatus.RUNING) {
                    _runner.Tick(now);
                    if (_runner.Done) {
                        status = CompStatus.COMPLETE;
                    }
                }
            }

            void clear_runner() {
                if(_runner != null) {
                    _runner.Exit();
                    // Velocities are zeroed on exit so the entity does not keep the last movement
                    // the runner gave it.
                    _model.velocity = Vector3.zero;
                    _model.preferVelocity = Vector3.zero;
                    _runner = null;
                }
            }

            protected override void Clean() {
                clear_runner();
                _model = null;
                _assist = null;
                _target = null;
            }

            public Vector3 Caculate(ChaseRetry retry) {
                // Stored because IsArrive compares against it. Until the first call, _forcast is
                // the default zero vector.
                _forcast = _target.position + _offset;
                return _forcast;
            }

            public bool IsArrive() {
                // A squared distance of at most 1 means the entity is within one unit of the
                // predicted point.
                return (_forcast - _model.position).sqrMagnitude <= 1;
            }
        }
    }
}
