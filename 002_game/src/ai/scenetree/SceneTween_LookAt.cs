/*
 * Turns a character to face a resolved target over time as a scene-tree step. OnStart picks the
 * acting entity, which is the scene's follow target when forHost is set and the host otherwise. It
 * resolves the target through TargetObject, computes the facing angle, and caches the start and
 * end angles in the per-run Context. A 0-to-1 float tween then drives Context.SetProgress on each
 * update to blend the angles, and Stop snaps to the end angle and clears. When instant is set, the
 * Context also raises the entity's physic orientation lock count, and Pause, Resume, Stop and
 * Clean adjust it.
 */
using System;
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using pure.refactor.property;
using pure.stateMachine.interfaces;
using pure.utils.debug;
using pure.utils.mathTools;
using pure.utils.tween;
using pure.utils.tween.calc;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneTween_LookAt : SceneActBase
    {
        public TargetObject target;//由谁获取目标
        public float duration;
        public TweenWrapMode wrapMode;
        public EaseType easeType;
        /// <summary>
        /// A value of -1 is passed to SetLoopCount as int.MaxValue; any other value is passed
        /// unchanged.
        /// </summary>
        public int loops;
        public bool forHost; //表现角色
        /// <summary>
        /// When true, Context.Cache raises the entity's physic orientation lock count for this run.
        /// </summary>
        public bool instant;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            //需要得到他的owner的entity
            var first = forHost ? (IModelEntity) game.manager.SceneCenter.followTarget : input.host;
            // A missing target, or one that is neither a GameObject nor an IModelEntity, throws
            // instead of setting a failed status.
            if (!target.TryGet(first, out var obj) || !tryget_position(obj, out var dstPosition))
            {
                throw new Exception($"{target} target is null");
            }

            context.status = CompStatus.RUNING;
            // The offset is converted with ToVec2 and normalized, and CalcOrientV2 turns that
            // direction into the end angle.
            var dir = (dstPosition - first.position).ToVec2().normalized;
            var orient = VectorMath.CalcOrientV2(dir);

            // Cache must run before the quick exit below, because Stop applies the cached end
            // angle.
            context.Cache(first, orient, instant);
            // A near-zero duration or Quick mode finishes in one step, because Stop sets progress
            // to 1 and so gives the exact end angle.
            if (duration <= SceneInput.EPSILON || input.mode == ProcessMode.Quick)
            {
                context.Stop();
                return;
            }

            // The tween runs on a 0-to-1 progress rather than on angles, so SetProgress can blend
            // with LerpAngle; the ease type only shapes that progress.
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
        /// A GameObject gives its transform's world position and an IModelEntity gives its
        /// position; anything else yields false and a zero vector.
        /// </summary>
        private static bool tryget_position(object obj, out Vector3 pos)
        {
            switch (obj)
            {
                //如果是unity对象，比如场景中的object，只能得到transform了
                case GameObject gameObject:
                    pos = gameObject.transform.position;
                    return true;
                case IModelEntity entity:
                    pos = entity.position;
                    return true;
            }

            pos = Vector3.zero;
            return false;
        }

        /// <summary>
        /// Each tick samples the tween at input.now and applies it. When the tween reports STOPPED,
        /// or when the mode switches to Quick mid-run, the end angle is applied and the context is
        /// cleared.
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
            // Context.Pause ignores a repeated call, so the lock is released only once per pause.
            GetContext<Context>(input).Pause();
        }

        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            GetContext<Context>(input).Resume(input.now);
        }

        /// <summary>
        /// Per-run state fetched through GetContext for each input, which holds the angles, the
        /// tween and the optional lock holder.
        /// </summary>
        private class Context : BTContext
        {
            /// <summary>
            /// Produces a progress value from 0 to 1, not an angle.
            /// </summary>
            internal readonly TweenStruct<float> tween = new TweenStruct<float>();
            IModelEntity _target;
            IAuxPhysic _physic;
            /// <summary>
            /// The start angle is read from the entity when the run begins.
            /// </summary>
            float _start;
            float _end;
            /// <summary>
            /// This flag records whether Pause has released the lock increment, so Pause, Resume
            /// and clear never adjust the count twice.
            /// </summary>
            bool _paused;

            internal void Cache(IModelEntity entity,float end, bool instant)
            {
                _target = entity;

                _start = entity.orientation;
                _end = end;
                // Only instant runs take the lock; otherwise _physic stays null and all lock
                // bookkeeping below is skipped.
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
                    // LerpAngle takes the shorter arc. From 350 to 10 at t = 0.5 it gives 360, a
                    // 20-degree turn rather than a 340-degree one.
                    var val = Mathf.LerpAngle(_start, _end, t);
                    _target.orientation = val;
                }
            }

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
            /// The lock is released only if it is still held; a paused run already released it in
            /// Pause.
            /// </summary>
            void clear()
            {
                if (_physic != null && !_paused)
                {
                    _physic.orientIntepolateLockCount--;
                }

                tween.Reset();
                _target = null;
                _physic = null;
                _paused = false;
            }

            internal void Stop()
            {
                // The end angle is applied before clear, because clear nulls _target and
                // SetProgress would then do nothing.
                SetProgress(1f);
                clear();

                status = CompStatus.COMPLETE;
            }

            /// <summary>
            /// Clean also runs when the node is torn down mid-run, so it releases the lock and the
            /// tween without applying the end angle.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }
    }
}
