/*
 * Sealed concrete subclass of SoloAudioListner_Dll that adds no members.
 */
using game.mono.mono;

namespace mono.scene
{
    public sealed class SoloAudioListener : SoloAudioListner_Dll { }
}
