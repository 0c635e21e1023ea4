/*
 * Sealed subclass of AnimClipPool_Dll with no members of its own.
 */
using game.mono.animator.cliploader;

namespace mono.animator
{
    public sealed class AnimClipPool : AnimClipPool_Dll
    {
    }
}
