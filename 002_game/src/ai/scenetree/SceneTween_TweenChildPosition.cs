/*
 * Moves a named child part of the host's model over time as a scene-tree step. OnStart finds the
 * part through the host's IModelRenderer attachment, sets its updateLocked flag, and computes an
 * end point that is absolute or relative to the part's current position. It then plays a
 * single-pass Vector3 tween from the current position to that point. Each update writes the sample
 * with SetPosition, and Stop writes the end point and clears.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.physic;
using pure.stateMachine.interfaces;
using pure.utils.debug;
using pure.utils.tween;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneTween_TweenChildPosition : SceneActBase
    {
        /// <summary>
        /// The child name passed to GetChildByName.
        /// </summary>
        public string part;
        public float duration;
        public EaseType easeType;
        public Vector3 translate;
        /// <summary>
        /// When true, translate is added to the part's current position.
        /// </summary>
        public bool relative;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);

            var entity = input.host;
            var modelRenderer = entity.GetAttach<IModelRenderer>();
            var target = modelRenderer?.GetChildByName(part);

            // A host with no IModelRenderer, or with no child of that name, ends here with
            // FAILURE.
            if (target == null)
            {
                GlobalLogger.Error($"{entity.name} modelRenderer lost");
                context.status = CompStatus.FAILURE;
            }
            else
            {
                target.updateLocked = true;
                var srcPosition = target.GetPosition();
                var dstPosition = translate;
                if (relative)
                {
                    // For example, a part at (0,1,0) with translate (0,0.5,0) ends at (0,1.5,0)
                    // when relative is set.
                    dstPosition += srcPosition;
                }

                context.target = target;
                context.dst = dstPosition;

                // Quick mode or a near-zero duration places the part at once; there are no loop
                // settings, so the tween plays a single pass.
                if (duration <= SceneInput.EPSILON || input.mode == ProcessMode.Quick)
                {
                    context.Stop(dstPosition);
                }
                else
                {
                    context.tween
                        .SetStartValue(srcPosition)
                        .SetEndValue(dstPosition)
                        .SetDuration(duration)
                        .SetEaseType(easeType)
                        .Play(input.now);
                    context.status = CompStatus.RUNING;
                }
            }
        }

        /// <summary>
        /// Each tick writes the sampled position to the part. When the tween reports STOPPED, or
        /// when the mode switches to Quick mid-run, the part moves to dst and the step completes.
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
            internal IChildRenderer target;
            internal readonly TweenStruct<Vector3> tween = new TweenStruct<Vector3>();
            internal Vector3 dst;

            /// <summary>
            /// Ignored once clear has nulled target.
            /// </summary>
            internal void MoveTo(Vector3 val)
            {
                if (target != null) target.SetPosition(val);
            }

            /// <summary>
            /// The end point is written before clear, because clear nulls target.
            /// </summary>
            internal void Stop(Vector3 v)
            {
                MoveTo(v);
                clear();
                status = CompStatus.COMPLETE;
            }

            private void clear()
            {
                tween.Reset();
                target = null;
            }

            /// <summary>
            /// Tear-down mid-run leaves the part at its last sampled position.
            /// </summary>
            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }
    }
}
