/*
 * Root node type for scene act behaviour trees over SceneInput and SceneOutput.
 */
using pure.behavior;
namespace game.ai.scenetree
{
    public sealed class SceneActRoot : BehaviorTree_Root<SceneInput, SceneOutput>
    {
        public SceneActRoot()
        {
        }
    }
}
