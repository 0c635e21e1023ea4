using pure.behavior;
using game.ai.firefx.input;

namespace game.ai.firefx.core
{
    /// <summary>
    /// Base types for firefx leaves; the condition nodes below derive from FirefxAction.
    /// </summary>
    public abstract class FirefxAction : BehaviorTree<FireFxInput, FireFxOutput>
    {
        /// <summary>
        /// The plain context of this node, for leaves that keep only a status.
        /// </summary>
        protected DefaultContext GetContext(FireFxInput input)
        {
            return GetContext<DefaultContext>(input);
        }
    }

    public abstract class FirefxCondition : BehaviorTree<FireFxInput, FireFxOutput>
    {
    }
}
