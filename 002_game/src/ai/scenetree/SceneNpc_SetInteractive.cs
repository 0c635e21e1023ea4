/*
 * Sets the host's visible and interactive flags at start, touching only those selected in mode,
 * and completes at once.
 */
using pure.behavior;
using pure.database.structure.tree;

namespace game.ai.scenetree
{
    public sealed class SceneNpc_SetInteractive : SceneActBase
    {
        [System.Flags]
        public enum Mode:int
        {
            /// <summary>
            /// Visible is 1 and Interactive is 2, so mode 3 applies both bools, and mode 0 changes
            /// nothing but still completes the node.
            /// </summary>
            Visible = 1,
            Interactive = 1 << 1
        }

        public Mode mode;

        public bool interactive;

        public bool visible;

        protected override void OnStart(SceneInput input, SceneOutput output)
        {
            if ((mode & Mode.Interactive) != 0)
            {
                input.host.interactive = interactive;
            }

            if ((mode & Mode.Visible) != 0)
            {
                input.host.visible = visible;
            }

            GetContext<DefaultContext>(input).status = CompStatus.COMPLETE;
        }

        protected override BehaviorStatus OnUpdate(SceneInput input, SceneOutput output)
        {
            return BehaviorStatus.Success;
        }
        
    }
}
