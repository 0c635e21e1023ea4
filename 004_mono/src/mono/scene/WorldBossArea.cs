/*
 * Sealed concrete subclass of WorldBossArea_Dll that adds no members.
 */
using game.mono.mono;

namespace mono.scene
{
    public sealed class WorldBossArea : WorldBossArea_Dll { }
}
