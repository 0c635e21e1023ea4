/*
 * Sealed subclass of AnimStateLoadClip_Dll; it adds no members of its own.
 */
using game.mono.animator.cliploader;

namespace mono.animator
{
    public sealed class AnimState_LoadClip : AnimStateLoadClip_Dll
    {
    }
}
