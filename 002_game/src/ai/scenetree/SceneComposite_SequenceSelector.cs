/*
 * Binds the generic sequence selector to the scene tree input and output types.
 */
using pure.behavior;


namespace game.ai.scenetree
{

    public sealed class SceneComposite_SequenceSelector : BehaviorTree_SequenceSelector<SceneInput, SceneOutput>
    {

    }
}
