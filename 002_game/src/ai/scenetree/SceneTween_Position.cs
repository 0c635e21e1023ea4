/*
 * Moves a character to a position over time as a scene-tree step. OnStart picks the acting entity
 * and computes the end point, which is absolute or is added to the current localPosition when
 * relative is set. It then plays a Vector3 tween from the current localPosition to that point.
 * Each update passes the sampled value to the entity's MoveTo, and Stop moves to the end point and
 * clears.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using pure.utils.tween;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneTween_Position : SceneActBase
    {
        public float duration;
        public TweenWrapMode wrapMode;
        public EaseType easeType;
        /// <summary>
        /// The end position, or an offset from localPosition when relative is set.
        /// </summary>
        public Vector3 translate;
        public bool relative;
        public int loops;
        public bool forHost; //表现角色

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            var runner = forHost ? (IModelEntity) game.manager.SceneCenter.followTarget : input.host;
            // For example, a localPosition of (1,0,2) with translate (0,0,3) gives (1,0,5) when
            // relative is set, and (0,0,3) when it is not.
            var delta = relative ? (runner.localPosition + translate) : translate;

            context.entity = runner;
            context.dst = delta;
            context.status = CompStatus.RUNING;
            // Quick mode or a near-zero duration places the character at the end point at once.
            if (duration <= SceneInput.EPSILON || input.mode == ProcessMode.Quick)
            {
                context.Stop(delta);
                return;
            }

            // The tween starts from localPosition, the same space as the end point, and a loops
            // value of -1 becomes int.MaxValue.
            context.tween
                .SetStartValue(context.entity.localPosition)
                .SetEndValue(delta)
                .SetDuration(duration)
                .SetEaseType(easeType)
                .SetLoopCount((loops == -1 ? int.MaxValue : loops))
                .SetLoopType(wrapMode)
                .Play(input.now);
        }

        /// <summary>
        /// Each tick samples the tween and moves the entity. When the tween reports STOPPED, or
        /// when the mode switches to Quick mid-run, the entity moves to dst and the step completes.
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
            internal IModelEntity entity;
            internal readonly TweenStruct<Vector3> tween = new TweenStruct<Vector3>();

            /// <summary>
            /// The end point kept for Stop, both when the tween finishes and when Quick mode cuts
            /// the run short.
            /// </summary>
            internal Vector3 dst;

            /// <summary>
            /// Does nothing once clear has nulled entity.
            /// </summary>
            internal void MoveTo(Vector3 val)
            {
                if (entity != null)
                {
                    entity.MoveTo(val);
                }
            }

            /// <summary>
            /// The move happens before clear, because clear nulls entity.
            /// </summary>
            internal void Stop(Vector3 pos)
            {
                MoveTo(pos);
                clear();
                status = CompStatus.COMPLETE;
            }

            private void clear()
            {
                tween.Reset();
                entity = null;
            }

            /// <summary>
            /// Tear-down mid-run leaves the entity wherever the last sample put it.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }
    }
}
