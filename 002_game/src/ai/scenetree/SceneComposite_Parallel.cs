/*
 * Binds the generic parallel composite to the scene tree input and output types.
 */
using pure.behavior;


namespace game.ai.scenetree
{
    public sealed class SceneComposite_Parallel : BehaviorTree_Parallel<SceneInput, SceneOutput>
    {

    }

}
