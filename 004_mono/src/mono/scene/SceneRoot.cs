/*
 * Sealed concrete subclass of SceneRoot_Dll that adds no members.
 */
using game.mono.mono;

namespace mono.scene
{
    public sealed class SceneRoot : SceneRoot_Dll { }
}
