/*
 * Sealed concrete subclass of NpcLocation_Dll that adds no members.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcLocation : NpcLocation_Dll { }
}
