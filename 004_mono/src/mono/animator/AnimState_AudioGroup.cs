/*
 * Sealed subclass of AnimStateAudioGroup_Dll with no members of its own.
 */
using game.mono.animator.sound;

namespace mono.animator
{
    public sealed class AnimState_AudioGroup : AnimStateAudioGroup_Dll
    {
    }
}
