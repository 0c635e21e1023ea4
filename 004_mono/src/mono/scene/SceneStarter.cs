/*
 * Sealed concrete subclass of SceneStarter_Dll that adds no members.
 */
using game.mono.mono;

namespace mono.scene
{
    public sealed class SceneStarter : SceneStarter_Dll { }
}
