/*
 * Animates the dispersal ratio of an IsoDisper_Dll object from value.x to value.y. OnStart
 * resolves the object and activates its GameObject. It then either applies value.y at once or
 * starts a float tween. OnUpdate feeds each tweened ratio to SetRatio and forces value.y once the
 * tween stops. When finished or cleaned, the GameObject is set active or inactive according to
 * activeAtEnd.
 */
using game.mono.isometric;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.tween;
using UnityEngine;

namespace game.ai.scenetree
{
    public class SceneFx_DisperTile:SceneActBase
    {        
        public int layer;//IsoDisper的 instance id

        public float duration;
        public EaseType easeType;
        /// <summary>
        /// Copied into the context at start and applied to the GameObject in clear, after the final
        /// ratio is set.
        /// </summary>
        public bool activeAtEnd;

        /// <summary>
        /// x is the start ratio and y the end ratio: (0, 1) runs the ratio from 0 up to 1.
        /// </summary>
        public Vector2 value;

        class Contex : BTContext
        {
            internal IsoDisper_Dll fx;
            internal readonly TweenStruct<float> tween = new TweenStruct<float>();
            internal bool endActive;

            internal void SetRatio(float val)
            {
                
                if (fx) fx.SetRatio(val);
            }

            internal void Stop(float end)
            {
                SetRatio(end);
                clear();
                status = CompStatus.COMPLETE;
            }

            void clear()
            {
                if (fx)
                {
                    GameObjectUtils.SetActive(fx.gameObject, endActive);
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

            var fx = ctx.fx = layer.InstanceIdToObject <IsoDisper_Dll >();
            if (!fx )
            {
                GlobalLogger.Error(string.Format("{0} is not a IsoDisper", layer));
                // A missing object completes the node, which OnUpdate reports as Success.
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            // The GameObject is activated before the first ratio is set, whatever activeAtEnd
            // says.
            GameObjectUtils.SetActive(fx.gameObject, true);
            ctx.endActive = activeAtEnd;
            ctx.status= CompStatus.RUNING;                       
   





            // A duration at or below EPSILON, or quick mode, sets value.y at once and completes.
            if (duration <= SceneInput.EPSILON || input.mode == ProcessMode.Quick)
            {
                ctx.Stop(value.y);
            }
            else ctx.tween.SetStartValue(value.x).SetEndValue(value.y).SetDuration(duration).SetEaseType(easeType).Play(input.now);
            
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Contex>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                // Quick mode entered mid-tween jumps to value.y and finishes on this update.
                if (input.mode == ProcessMode.Quick)
                {
                    ctx.Stop(value.y);
                }
                else
                {
                    ctx.SetRatio (ctx.tween.Update(input.now));
                    if(ctx.tween.state == TweenState.STOPPED)
                    {//防止出现浮点 不准确的数字 最后一次的值强制改为最终值
                        ctx.Stop(value.y);
                    }
                }

                
            }

            return ctx.status == CompStatus.RUNING?BehaviorStatus.Running:BehaviorStatus.Success;
        }
    }
}
