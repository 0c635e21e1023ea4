/*
 * Rotates a character to a configured angle over time as a scene-tree step. OnStart picks the
 * acting entity and computes the end angle, which is absolute or is added to the current
 * orientation when isOffset is set. It then caches the start and end angles in the per-run
 * Context. A 0-to-1 tween drives SetProgress on each update to blend the angles, and Stop applies
 * the end angle and clears. With instant set, the Context raises the physic orientation lock count
 * for the run and lowers it on pause, stop or clean.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using pure.stateMachine.interfaces;
using pure.utils.debug;
using pure.utils.tween;
using pure.utils.tween.calc;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneTween_Orient : SceneActBase
    {
        public float duration;
        public TweenWrapMode wrapMode;

        public EaseType easeType;
        /// <summary>
        /// The end angle, or an offset from the current orientation when isOffset is true.
        /// </summary>
        public float orient;
        public int loops;
        public bool forHost; //表现角色
        public bool isOffset;
        public bool instant;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            var runner = forHost ? (IModelEntity) game.manager.SceneCenter.followTarget : input.host;
            //只有位移，设置的朝向在角色朝向上的偏量
            var finalOrient = isOffset ? runner.orientation + orient : orient;

            // For example, an orientation of 90 with orient 45 gives an end angle of 135 when
            // isOffset is set, and 45 when it is not.
            context.Cache(runner, finalOrient, instant);
            context.status = CompStatus.RUNING;
            // A near-zero duration or Quick mode applies the end angle at once.
            if (duration <= SceneInput.EPSILON || input.mode == ProcessMode.Quick)
            {
                context.Stop();
                return;
            }

            // The tween yields progress from 0 to 1, and a loops value of -1 becomes int.MaxValue.
            context.tween
                .SetStartValue(0)
                .SetEndValue(1f)
                .SetDuration(duration)
                .SetEaseType(easeType)
                .SetLoopCount((loops == -1 ? int.MaxValue : loops))
                .SetLoopType(wrapMode)
                .Play(input.now);
        }

        /// <summary>
        /// Each tick samples the tween and applies it. When the tween reports STOPPED, or when the
        /// mode switches to Quick mid-run, the end angle is applied and the step completes.
        /// </summary>
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                if (input.mode == ProcessMode.Quick)
                {
                    context.Stop();
                }
                else
                {
                    context.SetProgress(context.tween.Update(input.now));
                    if (context.tween.state == TweenState.STOPPED)
                    {
                        context.Stop();
                    }
                }
            }

            return context.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Failure;
        }

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            GetContext<Context>(input).Pause();
        }

        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            GetContext<Context>(input).Resume(input.now);
        }

        /// <summary>
        /// Per-run state fetched through GetContext for each input.
        /// </summary>
        private class Context : BTContext
        {
            internal readonly TweenStruct<float> tween = new TweenStruct<float>();
            IModelEntity _target;
            IAuxPhysic _physic;
            float _start;
            float _end;
            bool _paused;

            internal void Cache(IModelEntity entity,float end, bool instant)
            {
                _target = entity;

                _start = entity.orientation;
                _end = end;
                // Only instant runs take the lock; otherwise no lock bookkeeping happens.
                _physic = instant ? _target.physic : null;
                if (_physic != null)
                {
                    _physic.orientIntepolateLockCount++;
                }
            }

            internal void SetProgress(float t)
            {
                if (_target != null)
                {
                    // LerpAngle takes the shorter arc. From 10 to 350 at t = 0.5 it gives 0,
                    // turning back 20 degrees.
                    var val = Mathf.LerpAngle(_start, _end, t);
                    _target.orientation = val;
                }
            }

            /// <summary>
            /// Repeated calls are ignored through _paused; the lock is released so it is not held
            /// while the step is paused.
            /// </summary>
            internal void Pause()
            {
                if (_paused)
                {
                    return;
                }

                _paused = true;
                tween.Pause();
                if (_physic != null)
                {
                    _physic.orientIntepolateLockCount--;
                }
            }

            /// <summary>
            /// Takes back the lock that Pause released.
            /// </summary>
            internal void Resume(double now)
            {
                if (!_paused)
                {
                    return;
                }

                _paused = false;
                tween.Resume(now);
                if (_physic != null)
                {
                    _physic.orientIntepolateLockCount++;
                }
            }

            /// <summary>
            /// Unlike the look-at step, clear here does not release the lock; Stop and Clean do, and
            /// Stop nulls _physic so the release happens once.
            /// </summary>
            private void clear()
            {
                tween.Reset();
                _target = null;
                _physic = null;
            }

            internal void Stop()
            {
                // The end angle is applied first, while _target is still set.
                SetProgress(1f);
                // Stop releases the lock itself and nulls _physic, so Clean later finds nothing to
                // release.
                if (_physic != null)
                {
                    _physic.orientIntepolateLockCount--;
                    _physic = null;
                }

                clear();
                status = CompStatus.COMPLETE;
            }

            /// <summary>
            /// Releases the lock only while it is still held, meaning Stop has not nulled _physic
            /// and Pause has not released it.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                if (_physic != null && !_paused)
                {
                    _physic.orientIntepolateLockCount--;
                }

                _paused = false;
                clear();
            }
        }
    }
}
