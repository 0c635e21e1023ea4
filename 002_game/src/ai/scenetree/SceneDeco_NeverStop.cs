/*
 * Binds the generic never-stop decorator to the scene tree input and output types.
 */
using pure.behavior;


namespace game.ai.scenetree
{
    public sealed class SceneDeco_NeverStop : BehaviorDeco_NeverStop<SceneInput, SceneOutput>
    {
    }
}
