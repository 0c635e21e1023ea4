/*
 * Moves one resolved object toward another as a scene-tree step. OnStart resolves the mover from
 * srcObj and the destination from dstObj relative to the host, adds each side's offset to its
 * position, and plays a Vector3 tween between the two points. The mover may be a Unity GameObject
 * or an IMovable, and Context.MoveTo writes each sample to whichever one it is. If either side
 * cannot be resolved, the status is set to FAILURE and nothing starts.
 */
using game.ai.entity;
using game.physic;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using pure.utils.tween;
using pure.utils.tween.calc;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneTween_Translate : SceneActBase
    {
        /// <summary>
        /// The object to move; its position plus srcOffset is the start point.
        /// </summary>
        public TargetObject srcObj;
        public Vector3 srcOffset;
        /// <summary>
        /// The destination object; its position plus dstOffset is the end point.
        /// </summary>
        public TargetObject dstObj;
        public Vector3 dstOffset;
        public float duration;
        public TweenWrapMode wrapMode;
        public EaseType easeType;

        public int loops;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            //需要得到他的owner的entity
            if (!srcObj.TryGet(input.host, out context.runner))
            {
                // The mover could not be resolved. This case is logged, unlike a missing
                // destination below.
                context.status = CompStatus.FAILURE;
                GlobalLogger.Error("no target found");
                return;
            }

            if (!dstObj.TryGet(input.host, out var target))
            {
                context.status = CompStatus.FAILURE;
                return;
            }

            var mutualSrcPosition = get_position(context.runner, srcOffset);
            // Both positions are read once, so the tween does not follow a destination that moves
            // later.
            var dstPosition = get_position(target, dstOffset);
            context.dst = dstPosition;
            // A near-zero duration or Quick mode moves the object to the destination at once.
            if (duration <= SceneInput.EPSILON || input.mode == ProcessMode.Quick)
            {
                context.Stop(dstPosition);
                return;
            }

            context.tween
                .SetStartValue(mutualSrcPosition)
                .SetEndValue(dstPosition)
                .SetDuration(duration)
                .SetEaseType(easeType)
                .SetLoopCount((loops == -1 ? int.MaxValue : loops))
                .SetLoopType(wrapMode)
                .Play(input.now);

            // The status becomes RUNING only after the tween is playing; the instant path above
            // leaves it at Finish.
            context.status = CompStatus.RUNING;
        }

        /// <summary>
        /// A GameObject gives its transform's world position plus the offset. Anything else is cast
        /// to IMovable, which throws InvalidCastException for other types.
        /// </summary>
        private static Vector3 get_position(object o, Vector3 offset)
        {
            if (o is GameObject go)
            {
                return go.transform.position + offset;
            }

            return ((IMovable) o).position + offset;
        }

        /// <summary>
        /// Each tick samples the tween and moves the runner. When the tween reports STOPPED, or
        /// when the mode switches to Quick mid-run, the runner moves to dst and the step completes.
        /// </summary>
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                if (input.mode == ProcessMode.Quick)
                {
                    context.Stop(context.dst);
                }
                else
                {
                    context.MoveTo(context.tween.Update(input.now));
                    if (context.tween.state == TweenState.STOPPED)
                    {
                        context.Stop(context.dst);
                    }
                }
            }

            return context.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Failure;
        }

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            context.tween?.Pause();
        }

        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            context.tween?.Resume(input.now);
        }

        private class Context : BTContext
        {
            /// <summary>
            /// Holds whatever TargetObject.TryGet resolved for srcObj, which MoveTo handles as a
            /// GameObject or an IMovable.
            /// </summary>
            internal object runner;
            internal readonly TweenStruct<Vector3> tween = new TweenStruct<Vector3>();
            internal Vector3 dst;

            /// <summary>
            /// Sets transform.position for a GameObject or calls MoveTo for an IMovable; any other
            /// runner, including null after clear, is ignored.
            /// </summary>
            internal void MoveTo(Vector3 val)
            {
                switch (runner)
                {
                    case GameObject obj:
                    {
                        obj.transform.position = val;
                        break;
                    }
                    case IMovable entity:
                    {
                        entity.MoveTo(val);
                        break;
                    }
                }
            }

            /// <summary>
            /// The move happens before clear, because clear nulls runner.
            /// </summary>
            internal void Stop(Vector3 pos)
            {
                MoveTo(pos);
                clear();
                status = CompStatus.COMPLETE;
            }

            private void clear()
            {
                runner = null;
                tween.Reset();
            }

            /// <summary>
            /// Tear-down mid-run leaves the runner at its last sampled position.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }
    }
}
