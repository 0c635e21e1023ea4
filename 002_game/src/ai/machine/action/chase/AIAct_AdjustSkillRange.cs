/*
 * Moves the entity back from its current target when it stands closer than the next queued
 * attack's minimum range. Start completes at once if there is no queued attack, no current target,
 * the distance is already at least the minimum, or no passable point is found. Otherwise it runs a
 * ChaseRunner, and this context supplies both its destination and its arrival test. Each tick
 * completes when the runner is done or the distance reaches the minimum.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.machine.vo;
using game.ai.runner;
using game.physic;

using pure.behavior;
using pure.stateMachine.machine;

using UnityEngine;
using pure.database.structure.tree;

namespace game.ai.machine.action.chase {
    public sealed class AIAct_AdjustSkillRange : CpxAction {

        protected override void OnStart(CpxInput input, CpxOutput output) {
            GetContext<Context>(input).Start(input.GetEntity<IModelEntity>());
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = GetContext<Context>(input);
            ctx.Tick(input.now);
            return ctx.status.Get();
        }


        sealed class Context : RpxContext, IArriveDeterminat, IDestinyCaculator {
            ChaseRunner _runner;
            IModelEntity _target;
            float _min;
            Vector3 _newPos;
            IModelEntity _model;

            
            internal void Start(IModelEntity me) {
                _model = me;
                // The minimum range of the next queued attack sets how far away the entity must
                // get.
                AttackVO attack = _model.attackCollection.next;
                if (attack == null) {
                    status = CompStatus.COMPLETE;
                    return;
                }
                _target = _model.targets.Get(TargetType.Current);
                if (_target == null) {
                    status = CompStatus.COMPLETE;
                    return;
                }
                _min = attack.minRange;
                if(_model.DistanceTo(_target) >= _min) {
                    status = CompStatus.COMPLETE;
                    return;
                }
                // The destination is computed once here, and Caculate returns this same point on
                // every request.
                if(!tryget_position(out _newPos)) {
                    status = CompStatus.COMPLETE;
                    return;
                }
                // The context registers itself as both the destination calculator and the arrival
                // check for the runner.
                _runner = ChaseRunner.Get()
                    .Set(_model, _target)
                    .SetDestinyCalculator(this)
                    .SetReachCheck(this)
                    .Set(0, 0, false);
                _runner.Enter();
                status = CompStatus.RUNING;
                
            }

            internal void Tick(double now) {
                if(status == CompStatus.RUNING) {
                    _runner.Tick(now);
                    if (_runner.Done) {
                        status = CompStatus.COMPLETE;
                    }
                    // Checked separately from the runner, so getting out of minimum range ends the
                    // action even partway along the path.
                    if (_model.DistanceTo(_target) >= _min) {
                        status = CompStatus.COMPLETE;
                    }
                }
            }

            bool tryget_position(out Vector3 p) {
                IPhysicScene psc = _model.navScene;
                // Direction from the target toward the model. The scene is queried from the target
                // along it with a length of model radius plus minimum range, for example 0.5 + 3 =
                // 3.5.
                Vector3 v = _model.position - _target.position;
                return psc.TryScreenPassable(_target.position, v, _model.radius + _min, out p);
            }

            protected override void Clean() {
                if (_runner != null) {
                    _runner.Exit();
                    _runner = null;
                }
                // References are dropped so the pooled context holds no entities after it ends.
                _model = null;
                _target = null;
            }

            /// <summary>
            /// Uses the same distance test as Tick: the entity has arrived once it is at least the
            /// minimum range from the target.
            /// </summary>
            public bool IsArrive() {
                return _model.DistanceTo(_target) >= _min;
            }

            public Vector3 Caculate(ChaseRetry retry) {
                // On BlockOut the action is marked complete, yet the same point is still returned
                // to the runner.
                if (retry == ChaseRetry.BlockOut) {
                    status = CompStatus.COMPLETE;
                    return _newPos;
                }
                return _newPos;
            }
        }
    }
}
