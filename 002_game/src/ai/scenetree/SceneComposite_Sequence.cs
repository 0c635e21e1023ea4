/*
 * Binds the generic sequence composite to the scene tree input and output types.
 */
using pure.behavior;


namespace game.ai.scenetree
{
    public sealed class SceneComposite_Sequence : BehaviorTree_Sequence<SceneInput, SceneOutput>
    {

    }
}
