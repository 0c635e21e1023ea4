/*
 * Sealed concrete subclass of RenderSettingCache_Dll that adds no members.
 */
using game.mono.mono;

namespace mono.scene
{
    public sealed class RenderSettingCache : RenderSettingCache_Dll { }
}
