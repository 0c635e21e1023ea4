using game.mediator;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
    /// <summary>
    /// Opens a panel for the host and keeps returning Running until that panel is no longer active.
    /// </summary>
    public sealed class SceneAct_SpeakPanel : SceneActBase
    {
        public string panel;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);

            ctx.med = PanelManager.Open(panel, input.host.id, null);
            if (ctx.med != null)
            {
                // opened stays false if the panel is not active right after Open. In that case
                // OnUpdate returns Running on every tick and never completes.
                ctx.opened = ctx.med.active;
                ctx.status = CompStatus.RUNING;

            }
            else
            {
                // If Open returns null, the status is set to COMPLETE, but OnUpdate returns Running
                // while opened is false.
                ctx.status = CompStatus.COMPLETE;
            }
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (!ctx.opened)
            {
                return BehaviorStatus.Running;
            }
            if (ctx.med != null && ctx.med.active)
            {
                return BehaviorStatus.Running;
            }
            ctx.med = null;
            ctx.opened = false;
            return BehaviorStatus.Success;

        }

        class Context : BTContext
        {
            internal game.mediator.GameMediator med;
            internal bool opened;

            protected override void Clean()
            {
                base.Clean();
                med = null;
                opened = false;
            }
        }

    }
}
