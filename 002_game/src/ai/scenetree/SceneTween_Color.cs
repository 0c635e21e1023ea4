/*
 * Animates the color of a target object from start to end with an eased tween, applying each
 * sampled value through ColorSetJob. OnStart resolves the target and either starts the tween or,
 * for a tiny duration or Quick mode, writes the end color at once; OnUpdate samples the tween each
 * tick until it stops. Context.Stop is the one way out: it writes the end color, resets the tween,
 * drops the target and marks the node complete.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using pure.utils.tween;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneTween_Color:SceneActBase
    {
        public  TargetObject target;
        public Color start;
        public Color end;

        public EaseType easeType;
        public TweenWrapMode wrapMode;
        public int loops;
        public float duration;

        private class Context:BTContext
        {
            /// <summary>
            /// Created once per context and reset in clear, so one tween instance serves every run.
            /// </summary>
            internal readonly TweenStruct<Color> tween = new TweenStruct<Color>();
            internal object target;


            internal void SetColor(Color val)
            {
                new ColorSetJob().Call(target,val);
            }

            internal void Stop(Color color)
            {
                SetColor(color);
                clear();
                status = CompStatus.COMPLETE;
            }

            private void clear()
            {
                tween.Reset();
                target = null;
            }
            
            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            
            if (!target.TryGet(input.host, out var tar)) {
                ctx.status = CompStatus.FAILURE;
                GlobalLogger.Error($"No Target find at {target.mode} {target.id}");
                return;
            }

            ctx.target = tar;
            ctx.status = CompStatus.RUNING;
            
            // Durations at or below SceneInput.EPSILON skip the tween and apply the end color
            // directly.
            if (duration <= SceneInput.EPSILON ||  input.mode == ProcessMode.Quick) {
                ctx.Stop(end);
            }
            else ctx.tween.SetStartValue(start).SetEndValue(end).SetDuration(duration)
                  .SetEaseType(easeType)
                  .SetLoopCount(loops == -1 ? int.MaxValue : loops)
                  .SetLoopType(wrapMode)
                  .Play(input.now);
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING) {
                if (input.mode == ProcessMode.Quick) {
                    ctx.Stop(end);
                }else{
                    ctx.SetColor(ctx.tween.Update(input.now));
                    if (ctx.tween.state == TweenState.STOPPED) {
                        // The end color is written on stop whatever the wrap mode, so a finished
                        // ping-pong still rests on end.
                        ctx.Stop(end);
                    }
                }
            }

            // FAILURE from an unresolved target is also reported as Success, since only RUNING
            // maps to Running.
            return ctx.status == CompStatus.RUNING ? BehaviorStatus.Running : BehaviorStatus.Success; 
            
        }

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if(ctx.tween!=null)ctx.tween.Pause();
        }

        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if(ctx.tween!=null)ctx.tween.Resume(input.now);
        }
    }
}
