/*
 * Turns off a named render part through Lua and waits until the matching child renderer reports
 * isOff. OnStart finds the child renderer by name and calls BridgeCallLua.PartOff. If either step
 * fails, it completes at once. Otherwise the renderer is kept in the context and polled on each
 * OnUpdate.
 */
using game.ai.entity;
using game.lua;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace game.ai.machine.action.core
{
    public class AIAct_PartOff : CpxAction
    {
        public string part;
        private sealed class Context:RpxContext
        {
            public IChildRenderer renderer;
            protected override void Clean()
            {
                // Drops the renderer reference so a pooled context does not keep it alive.
                base.Clean();
                renderer = null;
            }
        }
        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            var model = input.GetEntity<IModelEntity>();
            var model_renderer = model.GetAttach<IModelRenderer>();
            // A model without an IModelRenderer gives null here, which leads to the COMPLETE
            // branch.
            var render = model_renderer?.GetChildByName(part);
            // Short-circuiting means the Lua call is made only when the named part exists.
            if (render!=null && BridgeCallLua.PartOff(model.id, part))
            {
                ctx.renderer = render;
                ctx.status = CompStatus.RUNING;
            }
            else
            {
                ctx.renderer = null;
                ctx.status = CompStatus.COMPLETE;
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<Context>(input);
            // A null renderer leaves the status as OnStart set it, which is COMPLETE on that path.
            if (ctx.renderer!=null && ctx.renderer.isOff)
            {
                ctx.status = CompStatus.COMPLETE;
            }
            return ctx.status.Get();
        }
    }
}
