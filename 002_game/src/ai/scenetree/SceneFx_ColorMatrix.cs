/*
 * Tweens the color matrix of a PostFx_Color_Dll effect from its current value to a configured one.
 * OnStart resolves the effect by instance id and enables it. It then either applies the target at
 * once or starts a tween between the two matrices as Vector4 values. OnUpdate writes each tweened
 * value and forces the exact target once the tween stops. When the tween ends or the context is
 * cleaned, the effect stays enabled only if the target matrix is non-zero.
 */
using game.mono.screen;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.color;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.tween;
using UnityEngine;

namespace game.ai.scenetree
{
    public class SceneFx_ColorMatrix:SceneActBase
    {
        public int camera;//PostFx_Color的 instance id

        public float duration;
        public TweenWrapMode wrapMode;
        public EaseType easeType;
        public int loops;

        public ColorMatrix color;

        class Contex : BTContext
        {
            internal PostFx_Color_Dll fx;
            internal readonly TweenStruct<Vector4> tween = new TweenStruct<Vector4>();
            /// <summary>
            /// True when the target matrix is not all zeros. clear writes it to fx.enabled, so
            /// tweening to zero switches the effect off at the end.
            /// </summary>
            internal bool endActive;

            internal void SetColor(Vector4 v)
            {
                if (fx) fx.color = (ColorMatrix)v;
            }

            internal void Stop(Vector4 matrix)
            {
                SetColor(matrix);
                clear();
                status = CompStatus.COMPLETE;
            }

            void clear()
            {
                if (fx)
                {
                    fx.enabled = endActive;
                    fx = null;
                }

                tween.Reset();
            }

            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Contex>(input);

            var fx = ctx.fx = camera.InstanceIdToObject <PostFx_Color_Dll >();
            if (!fx )
            {
                GlobalLogger.Error(string.Format("{0} is not a PostFx_Color", camera));
                // A missing effect sets FAILURE rather than COMPLETE, and nothing else is touched.
                ctx.status = CompStatus.FAILURE;
                return;
            }
            fx.enabled = true;
            // The start value is read from the effect as it is now, so the tween continues from
            // whatever matrix the effect currently holds.
            var startVec = (Vector4) fx.color;
            ctx.endActive = (Vector4) color != Vector4.zero;
            ctx.status= CompStatus.RUNING;






            // A duration at or below EPSILON, or quick mode, skips the tween and applies the
            // target matrix immediately.
            if (duration <= SceneInput.EPSILON || input.mode == ProcessMode.Quick)
            {
                ctx.Stop((Vector4) color);
            }
            else ctx.tween.SetStartValue(startVec).SetEndValue((Vector4) color).SetDuration(duration).SetEaseType(easeType).SetLoopCount(loops == -1 ? int.MaxValue : loops).SetLoopType(wrapMode).Play(input.now);
            
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Contex>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                if (input.mode == ProcessMode.Quick)
                {
                    ctx.Stop((Vector4) color);
                }
                else
                {
                    ctx.SetColor(ctx.tween.Update(input.now));
                    if(ctx.tween.state == TweenState.STOPPED)
                    {//防止出现浮点 不准确的数字 最后一次的值强制改为最终值
                        ctx.Stop((Vector4) color);
                    }
                }

                
            }

            // Any status other than RUNING is reported as Success.
            return ctx.status == CompStatus.RUNING?BehaviorStatus.Running:BehaviorStatus.Success;
        }
    }
}
