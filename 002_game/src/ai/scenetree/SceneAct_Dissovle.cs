/*
 * Fades the host in or out with a dissolve shader over a duration. OnStart enables the dissolve
 * keyword and records which way the threshold runs. OnUpdate lerps the threshold by elapsed time.
 * On completion Context.Clear sets the host's final visibility, disables the keyword and resets
 * the threshold to 0.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;
using pure.utils.material;
using UnityEngine;

namespace game.ai.scenetree
{
    public sealed class SceneAct_Dissovle : SceneActBase
    {
        public float duration;
        /// <summary>
        /// True fades in and false fades out. It is also the visibility the host is left with.
        /// </summary>
        public bool show;

        class Context : BTContext
        {
            internal double startTime;
            internal Vector2 range;
            internal IModelEntity entity;
            internal bool show;        

            protected override void Clean()
            {
                base.Clean();
                Clear();
            }

            internal void Clear()
            {
                if (entity != null)
                {
                    // Visibility is applied here, after the fade, so a fade-out keeps the host
                    // drawn until the threshold reaches 1.
                    entity.visible = show;
                    new SetShaderKeywordEnabledJob().Call(entity, ShaderProperty.KDissolveOn, false);
                    new SetShaderPropertyFloatJob().Call(entity, ShaderProperty.DissolveThreshold, 0);
                }
                entity= null;
            }
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx= GetContext<Context>(input);
            // In step mode the effect is skipped and the host takes the target visibility at once.
            if (input.mode == ProcessMode.Quick)
            {
                if (input.host != null) input.host.visible = show;
                ctx.status = CompStatus.COMPLETE;
                return;
            }

            ctx.show = show;
            ctx.entity = input.host;
            // Showing runs the threshold from 1 down to 0; hiding runs it from 0 up to 1.
            ctx.range = show?new Vector2(1,0):new Vector2(0,1);
            ctx.startTime = input.now;

            new SetShaderKeywordEnabledJob().Call(input.host, ShaderProperty.KDissolveOn, true);
            // A non-positive duration becomes 0.1 s, so the ratio in OnUpdate never divides by
            // zero.
            if (duration <= 0) duration = 0.1f;

            ctx.status = CompStatus.RUNING;
        }


        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (ctx.status == CompStatus.RUNING)
            {
                var timePass = (float)(input .now - ctx.startTime);
                var ratio = timePass / duration;
                // Past the end, or when quick mode arrives mid-fade, the node completes and calls
                // Clear instead of writing a last threshold.
                if (ratio > 1 || input.mode == ProcessMode.Quick)
                {
                    ctx.status = CompStatus.COMPLETE;
                    ratio = 1;
                }


                if (ctx.status == CompStatus.COMPLETE)
                {
                    ctx.Clear();
                }else
                {
                    new SetShaderPropertyFloatJob().Call(input.host, ShaderProperty.DissolveThreshold, Mathf.Lerp(ctx.range.x,ctx.range.y,ratio));
                }
            }
            return ctx.status == CompStatus.RUNING?BehaviorStatus.Running:BehaviorStatus.Success;
        }
    }
}
