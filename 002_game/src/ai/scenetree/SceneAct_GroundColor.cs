/*
 * Tweens the color of an isometric ground layer toward a target color. OnStart resolves the
 * IsoLayer_Dll. It applies the color at once when the duration is near zero or in quick mode;
 * otherwise it starts the tween at input.now. OnUpdate writes each tweened value and forces the
 * exact end color once the tween stops. OnPause and OnResume forward to the tween, with resume
 * taking the current time.
 */
using game.mono.isometric ;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.mathTools;
using pure.utils.memory;
using pure.utils.tween;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_GroundColor : SceneActBase
    {
        public float duration;
        public TweenWrapMode wrapMode;
        public EaseType easeType;
        /// <summary>
        /// Instance id of the IsoLayer_Dll to tint. An id that does not resolve completes the node
        /// with no effect.
        /// </summary>
        public int ground;
        /// <summary>
        /// Loop count for the tween. -1 is turned into int.MaxValue.
        /// </summary>
        public int loops;

        public Color color ;

        public SceneAct_GroundColor()
        {
        }
        
        class Context : BTContext
        {
            internal IsoLayer_Dll layer;

            internal void SetColor(Color c)
            {
                if(layer) layer.color = c;
            }

            /// <summary>
            /// Created once per context and reused; clear resets it rather than replacing it.
            /// </summary>
            internal readonly TweenStruct<Color> tween = new TweenStruct<Color>();

            internal void Stop(Color color)
            {
                SetColor(color);
                clear();
                status = CompStatus.COMPLETE;
            }

            void clear()
            {
                tween.Reset();
                layer = null;
            }

            protected override void Clean()
            {
                base.Clean();
                clear();
            }
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx= GetContext<Context >(input );

            var layer = ground.InstanceIdToObject<IsoLayer_Dll>();
            if (!layer)
            {
                ctx.status= CompStatus.COMPLETE;
                return;
            }

            ctx.layer = layer;

            ctx.status= CompStatus.RUNING;

            // Status is set to RUNING first and Stop then marks it COMPLETE, so an instant change
            // succeeds on the first update. Otherwise only the end value is given to the tween
            // before Play.
            if (duration < SceneInput.EPSILON || input.mode == ProcessMode.Quick)
            {
                ctx.Stop(color);
            }
            else ctx.tween.SetEndValue(color).SetDuration(duration).SetEaseType(easeType).SetLoopCount(loops == -1 ? int.MaxValue : loops).SetLoopType(wrapMode).Play(input.now);
            
        }
        

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx= GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                // Quick mode entered mid-tween jumps straight to the final color.
                if (input.mode == ProcessMode.Quick)
                {
                    ctx.Stop(color);
                }
                else
                {
                    ctx.SetColor(ctx.tween.Update(input.now));
                    if(ctx.tween.state == TweenState.STOPPED)
                    {//防止出现浮点 不准确的数字 最后一次的值强制改为最终值
                        ctx.Stop(color);
                    }
                }

                
            }

            return ctx.status == CompStatus.RUNING?BehaviorStatus.Running:BehaviorStatus.Success;
        }

        protected override void OnPause(SceneInput input, SceneOutput output)
        {
            var ctx= GetContext<Context>(input );
            if (ctx.tween != null) ctx.tween.Pause();
        }

        protected override void OnResume(SceneInput input, SceneOutput output)
        {
            var ctx= GetContext<Context>(input );
            if (ctx.tween != null) ctx.tween.Resume(input.now);
        }
    }
}
