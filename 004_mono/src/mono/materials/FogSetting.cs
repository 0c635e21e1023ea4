/*
 * Sealed concrete subclass of FogSetting_Dll that adds no members.
 */
using game.mono.mono;

namespace mono.materials
{
    public sealed class FogSetting : FogSetting_Dll{}
}
