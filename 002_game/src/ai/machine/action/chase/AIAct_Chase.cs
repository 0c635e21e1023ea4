/*
 * Chases the current target until it is within the next queued attack's maximum range. A
 * ChaseRunner does the movement and re-paths by the configured interval and threshold, while this
 * context supplies the destination and the arrival test. The destination is normally the target's
 * position. When the runner reports BlockOut, calc_block picks a side-step point beside the model,
 * chosen from how many nearby entities lie to each side. On cleanup the queued attack's position
 * is set to the target's position.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.machine.vo;
using game.ai.runner;
using game.manager;
using game.physic;

using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.memory;
using pure.utils.mathTools;

using System.Collections.Generic;

using UnityEngine;
using pure.database.structure.tree;

namespace game.ai.machine.action.chase {
    public class AIAct_Chase : CpxAction {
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

        class Context : RpxContext, IArriveDeterminat, IDestinyCaculator {
            ChaseRunner _runner;
            IModelEntity _target;
            /// <summary>
            /// _tryCount counts blocked retries since Start, and _dirCount counts retries since the
            /// side last changed. Together they drive the side choice in calc_block.
            /// </summary>
            int _tryCount;
            int _dirCount;
            enum TryDirection {
                Left,
                Right
            }
            TryDirection _tryDir;
            IModelEntity _model;

            internal void Start(CpxInput input, float interval, float threshold) {
                _model = input.GetEntity<IModelEntity>();
                _target = _model.targets.Get(TargetType.Current);
                if (_target == null) {
                    status = CompStatus.COMPLETE;
                    return;
                }
                AttackVO attack = _model.attackCollection.next;
                // A range of 2 is used when no attack is queued at start.
                float atkMax = attack != null ? attack.maxRange : 2;
                // If the target is already in range, the action completes without creating a
                // runner.
                if (_model.DistanceTo(_target) <= atkMax) {
                    status = CompStatus.COMPLETE;
                    return;
                }
                _tryCount = 0;
                _dirCount = 0;
                _runner = ChaseRunner.Get().Set(_model, _target)
                    .SetDestinyCalculator(this)
                    .SetReachCheck(this)
                    .Set(interval, threshold, true);
                _runner.Enter();
                status = CompStatus.RUNING;
            }

            internal void OnUpdate(double now) {
                if (status == CompStatus.RUNING) {
                    _runner.Tick(now);
                    if (_runner.Done) {
                        status = CompStatus.COMPLETE;
                    }
                }
            }

            void clear_runner() {
                if (_runner != null) {
                    _runner.Exit();
                    _runner = null;
                }
            }

            protected override void Clean() {
                // Before the target reference is dropped, the queued attack is given the target's
                // position as it stands when the chase ends.
                AttackVO attack = _model.attackCollection.next;
                if (attack!=null && _target != null) {
                    attack.position = _target.position;
                }
                _target = null;
                clear_runner();
            }

            public bool IsArrive() {
                AttackVO attack = _model.attackCollection.next;
                // With no queued attack the entity never counts as arrived, and only the runner
                // finishing ends the chase.
                if (attack == null) return false;
                float r = _model.DistanceTo(_target);
                return r <= attack.maxRange;
            }

            public Vector3 Caculate(ChaseRetry retry) {
                return retry == ChaseRetry.BlockOut ? calc_block() : calc_normal();
            }

            Vector3 calc_normal() {
                return _target.position;
            }

            Vector3 calc_block() {
                IAoi aoi = SceneCenter.aoi;
                if (aoi == null) return _target.position;
                Vector3 tpos = _target.position;
                // The query covers a 10 by 10 square centred on the target.
                Vector2 max = Vector2.one * 5;
                Rect rect = new Rect(tpos.ToVec2() - max, max * 2);
                Vector2 dir = (tpos - _model.position).ToVec2();
                using (var scope = new RecycleListVO<IModelEntity>()) {
                    List<IModelEntity> result = scope.list;
                    aoi.GetObjectInArea(rect, result);
                    // l starts as 2 squared, so the side step is at least 2 units. It grows to the
                    // largest squared distance from the target of any other entity in the square.
                    float l = FloatMathExtensions.Sqr(2f);
                    int nl = 0, nr = 0;
                    Vector3 mpos = _model.position;
                    for(int ii = 0; ii < result.Count; ++ii) {
                        IModelEntity en = result[ii];
                        if (en == _model || en == _target) continue;
                        Vector3 v = tpos - en.position;
                        Vector2 v2 = v.ToVec2();
                        float sd = v.sqrMagnitude;
                        // Updated before the direction filter, so entities beyond the target still
                        // widen the side step.
                        if (sd > l) l = sd;
                        // v points from the entity to the target. A negative dot with the
                        // model-to-target direction means the entity lies beyond the target, so it
                        // is left out of the side count.
                        if (VectorMath.Dot(v2, dir) < 0) continue;
                        v2 = (en.position - mpos).ToVec2();
                        // The sign of the cross product of model-to-entity against dir sorts each
                        // counted entity into nl or nr.
                        if (VectorMath.Cross(v2, dir) < 0) nl++;
                        else nr++;
                    }
                    l = Mathf.Sqrt(l);
                    Vector3 side = tpos - _model.position;
                    // Rotates the model-to-target vector by 90 degrees in the XZ plane, (x, z) to
                    // (-z, x), and normalises it.
                    side = new Vector3(-side.z, 0, side.x).normalized;
                    // The first retry picks Left when nl exceeds nr and Right otherwise. After
                    // that the side flips once _dirCount passes 4, which alternates the side every
                    // five retries.
                    if (_tryCount == 0) {
                        _tryDir = nl > nr ? TryDirection.Left : TryDirection.Right;
                    } else if (_dirCount > 4) {
                        _tryDir = _tryDir == TryDirection.Left ? TryDirection.Right : TryDirection.Left;
                        _dirCount = 0;
                    }
                    ++_tryCount;
                    ++_dirCount;
                    if (_tryDir == TryDirection.Right) {
                        side *= -1;
                    }
                    // Places the point l units from the model, perpendicular to its line to the
                    // target. For example, l = 3 puts it 3 units to the chosen side.
                    side = side * l + _model.position;
                    // Random jitter is added: the angle is pi + 2 * nextRandom and the length is
                    // another nextRandom. For example, 0.5 and 0.5 give angle pi + 1 and a length
                    // of 0.5.
                    float angle = Mathf.PI + _model.nextRandom * 2;
                    float aml = _model.nextRandom;
                    side += new Vector3(Mathf.Cos(angle) * aml, 0, Mathf.Sin(angle) * aml);
                    return side;
                }
            }
        }
    }
}
