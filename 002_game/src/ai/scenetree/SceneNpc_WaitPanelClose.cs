/*
 * Waits until a named panel has closed. OnStart looks up the panel's mediator and records the
 * start time. Each update notes when the panel is open; once it has been seen open, or
 * waitOpenDuration has passed without it opening, the node succeeds as soon as the panel is
 * inactive. A panel that cannot be found logs an error and completes at once.
 */
using game.ai.entity;
using game.mediator;
using pure.behavior;
using pure.database.structure.tree;
using pure.utils.debug;

namespace game.ai.scenetree
{
    public sealed class SceneNpc_WaitPanelClose : SceneActBase
    {
        class Context : BTContext
        {
            internal MediatorCore view;
            internal bool alreadyOpen;
            internal double startTime;

            protected override void Clean()
            {
                base.Clean();
                view = null;
                alreadyOpen = false;
                startTime = 0;
            }
        }

        public string panel;

        public float waitOpenDuration;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            context.view = PanelManager.GetMediator(panel);
            context.startTime = input.now;
            if (context.view == null)
            {
                context.status = CompStatus.COMPLETE;
                GlobalLogger.Error(string.Format("panel {0} lost",panel));
                return;
            }

            // A panel already open at start counts as seen, so the node only waits for it to
            // close.
            context.alreadyOpen = context.view.active;
            context.status = CompStatus.RUNING;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            var context = GetContext<Context>(input);
            if (context.status == CompStatus.RUNING)
            {
                if (context.view.active)
                {
                    context.alreadyOpen = true;
                }

                if (!context.alreadyOpen && !context.view.active)
                {
                    // With waitOpenDuration 2 and a start at 10, a panel still closed at 12.1 is
                    // treated as having opened, and the check below completes the node on the same
                    // tick.
                    if (input.now - context.startTime > waitOpenDuration)
                    {
                        context.alreadyOpen = true;
                    }
                }

                if (context.alreadyOpen && !context.view.active)
                {
                    context.status = CompStatus.COMPLETE;
                }
            }

            // No failure is ever reported.
            return context.status == CompStatus.COMPLETE ? BehaviorStatus.Success : BehaviorStatus.Running;
        }
    }

}
