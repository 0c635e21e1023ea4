/*
 * Sealed concrete subclass of PersonalityData_Dll that adds no members.
 */
using game.mono.ai;

namespace mono.data
{
    public sealed class PersonalityData : PersonalityData_Dll { }
}
