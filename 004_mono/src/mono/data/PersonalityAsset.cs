/*
 * Sealed concrete subclass of PersonalityAsset_Dll that adds no members.
 */
using game.mono.ai;

namespace mono.data
{
    public sealed class PersonalityAsset : PersonalityAsset_Dll { }
}
