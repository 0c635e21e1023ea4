using game.mediator;
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
    /// <summary>
    /// Opens a panel for the host and keeps returning Running until that panel has shown and is no
    /// longer active.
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
                // opened stays false while the panel is still loading after Open; OnUpdate sets it
                // once the panel shows.
                ctx.opened = ctx.med.active;
                ctx.status = CompStatus.RUNING;

            }
            else
            {
                // If Open returns null, the status is set to COMPLETE and OnUpdate succeeds at once.
                ctx.status = CompStatus.COMPLETE;
            }
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var ctx = GetContext<Context>(input);
            if (!ctx.opened)
            {
                // A panel that could not be opened or failed to load ends the act.
                if (ctx.med == null || ctx.med.error) return BehaviorStatus.Success;
                ctx.opened = ctx.med.active;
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
