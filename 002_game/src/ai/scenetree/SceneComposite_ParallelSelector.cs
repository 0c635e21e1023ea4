/*
 * Binds the generic parallel selector to the scene tree input and output types.
 */
using pure.behavior;

namespace game.ai.scenetree
{
    public sealed class SceneComposite_ParallelSelector : BehaviorTree_ParallelSelector<SceneInput, SceneOutput>
    {

    }

}
