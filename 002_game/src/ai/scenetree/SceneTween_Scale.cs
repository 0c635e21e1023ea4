/*
 * Changes a character's uniform scale over time as a scene-tree step. OnStart picks the acting
 * entity and plays a float tween from its current scale to the configured one. Each update writes
 * the sampled value back, and Stop writes the final scale and clears.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.tween;

namespace game.ai.scenetree
{
    public sealed class SceneTween_Scale : SceneActBase
    {
        public float duration;
        public TweenWrapMode wrapMode;
        public EaseType easeType;

        /// <summary>
        /// The final scale; the start value is read from the entity in OnStart.
        /// </summary>
        public float scale;
        public int loops;
        public bool forHost; //表现角色

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            var runner = forHost ? (IModelEntity) game.manager.SceneCenter.followTarget : input.host;

            context.entity = runner;
            context.status = CompStatus.RUNING;
            // Quick mode or a near-zero duration sets the final scale at once.
            if (duration <= SceneInput.EPSILON || input.mode == ProcessMode.Quick)
            {
                context.Stop(scale);
                return;
            }

            // For example, a tween from 1 to 2 over 0.5 seconds with linear easing gives 1.5 at
            // 0.25 seconds; a loops value of -1 becomes int.MaxValue.
            context.tween
                .SetStartValue(context.entity.scale)
                .SetEndValue(scale)
                .SetDuration(duration)
                .SetEaseType(easeType)
                .SetLoopCount((loops == -1 ? int.MaxValue : loops))
                .SetLoopType(wrapMode)
                .Play(input.now);
        }

        /// <summary>
        /// Each tick writes the sampled scale back. When the tween reports STOPPED, the exact
        /// configured scale is written and the step completes.
        /// </summary>
        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                if (input.mode == ProcessMode.Quick)
                {
                    // Quick mode mid-run jumps straight to the final scale.
                    context.Stop(scale);
                }
                else
                {
                    context.SetScale(context.tween.Update(input.now));
                    if (context.tween.state == TweenState.STOPPED)
                    {
                        context.Stop(scale);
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
            internal readonly TweenStruct<float> tween = new TweenStruct<float>();

            /// <summary>
            /// Does nothing once clear has nulled entity.
            /// </summary>
            internal void SetScale(float val)
            {
                if (entity != null) entity.scale = val;
            }

            /// <summary>
            /// The scale is written before clear, because clear nulls entity.
            /// </summary>
            internal void Stop(float val)
            {
                SetScale(val);
                clear();
                status = CompStatus.COMPLETE;
            }

            private void clear()
            {
                tween.Reset();
                entity = null;
            }

            /// <summary>
            /// Tear-down mid-run leaves whatever scale was last applied.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }
    }
}
