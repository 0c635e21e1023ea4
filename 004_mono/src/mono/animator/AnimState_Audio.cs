/*
 * Sealed subclass of AnimStateAudio_Dll that declares no members of its own.
 */
using game.mono.animator.sound;

namespace mono.animator
{
    public sealed class AnimState_Audio : AnimStateAudio_Dll
    {
    }
}
