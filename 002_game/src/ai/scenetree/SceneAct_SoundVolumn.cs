/*
 * Fades an AudioSource, found by instance id, from its current volume to volumn using a float
 * tween. OnStart starts the tween at input.now, and OnUpdate writes each tweened value to the
 * source until the tween reports STOPPED. OnPause and OnResume freeze and restart the tween's
 * clock. Every exit goes through Context.Stop, which writes the exact target, resets the tween and
 * marks the node complete.
 */
using UnityEngine;

using pure.behavior;
using pure.database.structure.tree;
using pure.utils.memory;
using pure.utils.tween;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SoundVolumn : SceneActBase
    {
        public int sound;
        public TweenWrapMode wrapMode;
        public EaseType easeType;
        public float volumn;
        /// <summary>
        /// A value of -1 is passed to the tween as int.MaxValue loops.
        /// </summary>
        public int loops;
        public float duration;


        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            var source = GameObjectUtils.InstanceIdToObject<AudioSource>(sound);
            if (!source)
            {
                ctx.status = CompStatus.COMPLETE;
                return;
            }
            ctx.status = CompStatus.RUNING;
            ctx.source = source;
            // A duration of 0.0001 or less, or Quick mode, sets the target volume at once with no
            // tween.
            if (duration <= SceneInput.EPSILON || input.mode == ProcessMode.Quick)
            {
                // Stop writes the target, for example 0.3, straight to the source and marks
                // COMPLETE, so the first OnUpdate returns Success.
                ctx.Stop(volumn);
            }
            else
                ctx.tween
                    .SetStartValue(source.volume)
                    .SetEndValue(volumn)
                    .SetDuration(duration)
                    .SetEaseType(easeType)
                    .SetLoopCount(loops == -1 ? int.MaxValue : loops)
                    .SetLoopType(wrapMode)
                    .Play(input.now);
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                // If the mode switches to Quick partway through, the volume jumps to the target
                // value and the node ends.
                if (input.mode == ProcessMode.Quick)
                {
                    ctx.Stop(volumn);
                }
                else
                {
                    // The value for input.now is applied before the STOPPED check, so the last
                    // tweened value is written too.
                    ctx.SetVolumn(ctx.tween.Update(input.now));
                    if (ctx.tween.state == TweenState.STOPPED)
                    {
                        // The exact target then overwrites the last tweened value, so the source
                        // always ends at volumn whatever the wrap mode.
                        ctx.Stop(volumn);
                    }
                }
            }
            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success;
        }

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.tween != null)
                ctx.tween.Pause();
        }

        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            // Resume receives input.now as its new clock reference.
            if (ctx.tween != null)
                ctx.tween.Resume(input.now);
        }

        class Context : BTContext
        {
            /// <summary>
            /// One tween per context, created once and reset by clear rather than replaced.
            /// </summary>
            internal readonly TweenStruct<float> tween = new TweenStruct<float>();

            internal AudioSource source = null;
            internal void SetVolumn(float val)
            {
                if (source != null)
                {
                    source.volume = val;
                }

            }

            internal void Stop(float val)
            {
                SetVolumn(val);
                clear();
                status = CompStatus.COMPLETE;
            }

            /// <summary>
            /// With the source dropped, any later SetVolumn call does nothing.
            /// </summary>
            void clear()
            {
                tween.Reset();
                source = null;
            }

            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }
    }
}
