/*
 * Sealed concrete subclass of Region_Dll that adds no members.
 */
using game.mono.mono;

namespace mono.scene
{
    public sealed class Region : Region_Dll { }
}
