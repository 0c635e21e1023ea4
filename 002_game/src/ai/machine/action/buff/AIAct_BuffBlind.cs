/*
 * While the blind buff is active, the entity wanders at random around the point where the buff
 * began. OnStart copies the wander radius into the per-input Context and starts it, and each
 * OnUpdate ticks the context and returns its status. When there is neither a runner nor a search
 * coroutine, UpdateBuff starts a coroutine that picks a random point, waits for an async path and
 * hands the path to an RVO path runner. When that runner finishes it is removed, so the next
 * update begins a new leg. Leaving the buff exits the runner and disposes any pending coroutine.
 */
using game.ai.auxliliary;
using game.ai.entity;
using game.ai.runner;
using game.mono.data;
using game.physic;

using pure.behavior;
using pure.stateMachine.machine;
using pure.utils.animation;

using System.Collections;

using UnityEngine;

namespace game.ai.machine.action.buff {

    // 盲目
    public class AIAct_BuffBlind : CpxAction {
        /// <summary>
        /// Half the side of the square, centred on the buff's starting position, from which wander
        /// destinations are drawn.
        /// </summary>
        public float wanderRadius = 5;

        protected override void OnStart(CpxInput input, CpxOutput output) {
            // Set must come before Start so the radius is already in place when the buff begins
            // updating.
            GetContext<Context>(input).Set(this).Start(input);
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output) {
            var ctx = GetContext<Context>(input);
            ctx.Tick(input);
            return ctx.status.Get();
        }

        class Context : RpxBuffContext {
            protected override BuffControlMode buffMode {
                get { return BuffControlMode.Blind; }
            }
            Vector3 _center;
            PathRunner_RVO _runner;
            IEnumerator _process;
            private float _wanderRadius;
            private SpeedSource _speed = new SpeedSource();

            internal Context Set(AIAct_BuffBlind cpx) {
                _wanderRadius = cpx.wanderRadius;
                return this;
            }

            protected override void OnBuffEnter() {
                // Captured once on entering the buff, so every wander target is offset from this
                // fixed point rather than from wherever the entity has moved to.
                _center = model.position;
            }

            protected override void UpdateBuff(double now) {
                // A search starts only when nothing is running, and MoveNext advances it one step
                // per update. Dropping a finished coroutine lets the next update retry when the
                // path search failed.
                if (_runner == null && _process == null) _process = findpath_process();
                if (_process != null && !_process.MoveNext()) _process = null;
                if(_runner != null) {
                    _runner.Tick(now);
                    // Removing the finished runner leaves both fields null, which makes the next
                    // update start another wander leg.
                    if (_runner.Done) remove_runner();
                }
            }

            // 随机漫步
            IEnumerator findpath_process() {
                remove_runner();

                // nextRandom is used as the Lerp factor on x and z. With radius 5 and a factor of
                // 0.3, Lerp gives -5 + 10 * 0.3 = -2.
                Vector3 off = new Vector3(
                    Mathf.Lerp(-_wanderRadius, _wanderRadius, model.nextRandom),
                    0,
                    Mathf.Lerp(-_wanderRadius, _wanderRadius, model.nextRandom)
                    );
                using (AsyncPath pf = new AsyncPath()) {
                    AsyncPath.Handler ph = pf.finder.Find(model, _center + off);
                    while (!ph.isDone) yield return null;
                    if (!ph.error) {
                        _runner = PathRunner_RVO.Get();
                        Aux_Physic phsc = model.GetAttach<Aux_Physic>();
                        SpeedData sd;
                        // Uses the idle-mode speed and animator speed mode from the physics
                        // attachment when it has them. Otherwise it falls back to speed mode 0 and
                        // the entity's own speed.
                        if (phsc != null && phsc.TryGetSpeed(ActionMode.Idle, out sd)) {
                            _speed.origin = sd.speed;
                            default(AnimatorSetJob).SetInt(model, AnimatorType.SpeedMode, sd.speedMode);
                        } else {
                            default(AnimatorSetJob).SetInt(model, AnimatorType.SpeedMode, 0);
                            _speed.origin = model.speed;
                        }
                        default(AnimatorSetJob).SetBool(model, AnimatorType.IsRunning, true);
                        _speed.entity = model;
                        _runner.Set(model, _speed, ph.path).Enter();
                        // The runner is now non-null, so UpdateBuff will not start another search
                        // while this path is being walked.
                        _process = null;
                        yield break;
                    }
                }
            }

            void remove_runner() {
                if (_runner != null) {
                    _runner.Exit();
                    _runner = null;
                }
            }

            protected override void OnBuffExit() {
                remove_runner();
                // Disposing a suspended iterator runs its pending finally blocks, so the AsyncPath
                // in the using block is disposed even when the buff ends mid-search.
                System.IDisposable pending = _process as System.IDisposable;
                if (pending != null) pending.Dispose();
                _process = null;
            }
        }
    }
}
