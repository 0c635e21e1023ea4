/*
 * Sealed subclass of AnimPreloader_Dll; adds no members of its own.
 */
using game.mono.animator.cliploader;

namespace mono.animator
{
    public sealed class AnimPreloader : AnimPreloader_Dll
    {
    }
}
