/*
 * Sealed concrete subclass of FireFxData_Dll that adds no members.
 */
using game.mono.ai;

namespace mono.data
{
    public sealed class FireFxData : FireFxData_Dll { }
}
