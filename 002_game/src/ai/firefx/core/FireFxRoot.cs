/*
 * Root node of a FireFx behavior tree, with a settable sourceFile string.
 */
using pure.behavior;
using game.ai.firefx.input;

namespace game.ai.firefx.core
{
    public sealed class FireFxRoot : BehaviorTree_Root<FireFxInput, FireFxOutput>
    {
        public string sourceFile { get; set; }
    }
}
