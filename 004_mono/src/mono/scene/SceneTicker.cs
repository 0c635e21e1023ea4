/*
 * Sealed concrete subclass of SceneTicker_Dll that adds no members.
 */
using game.mono.mono;

namespace mono.scene
{
    public sealed class SceneTicker : SceneTicker_Dll { }
}
