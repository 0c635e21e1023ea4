/*
 * Switches the host's shadow casting on or off for as long as the node runs. OnStart applies the
 * chosen mode and OnUpdate always reports Running. When the node is cleaned, the context's Clean
 * applies the opposite mode to the host.
 */
using game.ai.entity;
using pure.behavior;
using pure.database.structure.tree;
using UnityEngine.Rendering;

namespace game.ai.scenetree
{
    public sealed class SceneAct_SetShadow : SceneActBase
    {
        public bool value;

        class Context : BTContext
        {
            internal IModelEntity host;
            internal bool val;

            protected override void Clean()
            {
                base.Clean();
                if (host!=null)
                {
                    // Applies the opposite of the start mode: val true turns casting Off here, and
                    // false turns it On.
                    new SetShadowCastJob().Call(host, val? ShadowCastingMode.Off : ShadowCastingMode.On);
                }
                host = null;
            }
        }

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            ctx.host = input.host;
            ctx.val = value;
            new SetShadowCastJob().Call(input.host, value ? ShadowCastingMode.On : ShadowCastingMode.Off);
            ctx.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            // Never finishes by itself, so the setting lasts until the context is cleaned.
            return BehaviorStatus.Running;
        }
    }
}
