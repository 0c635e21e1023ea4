/*
 * Opens or closes the panel named by panel through PanelManager when the node starts. With
 * restoreAsExit set, OnStop does the opposite action.
 */
using game.mediator;
using pure.behavior;
using pure.database.structure.tree;
using pure.stateMachine.machine;

namespace game.ai.machine.action.core
{
    /// <summary>
    /// Opens or closes a named panel on start. Forever mode keeps the node RUNING, so it never
    /// completes by itself.
    /// </summary>
    public class AIAct_Panel : CpxAction
    {
        public string panel;
        public bool show;
        public bool restoreAsExit;
        /// <summary>
        /// Once finishes with the first update. Forever leaves the node running until the tree
        /// stops it, which is where restoreAsExit takes effect.
        /// </summary>
        public RunMode runMode;

        protected override void OnStart(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            if (show)
            {
                PanelManager.Open(panel,null);
            }else
            {
                PanelManager.Close(panel);
            }
            switch (runMode)
            {
                case RunMode.Once:
                    ctx.status = CompStatus.COMPLETE;
                    break;
                case RunMode.Forever:
                    ctx.status = CompStatus.RUNING;
                    break;
                default:
                    // An unknown runMode throws only after the panel has already been opened or
                    // closed.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        protected override BehaviorStatus OnUpdate(CpxInput input, CpxOutput output)
        {
            var ctx = GetContext<RpxZero>(input);
            return ctx.status.Get();
        }

        /// <summary>
        /// Reverses the start action regardless of runMode: a shown panel is closed and a hidden
        /// one reopened. With restoreAsExit false, stopping leaves the panel as it is.
        /// </summary>
        protected override void OnStop(CpxInput input, CpxOutput output)
        {
            if (restoreAsExit)
            {
                if (show)
                {
                    PanelManager.Close(panel);
                }else
                {
                    PanelManager.Open(panel,null);
                }
            }
        }
    }
}
