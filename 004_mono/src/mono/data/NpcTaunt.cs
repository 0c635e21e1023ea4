/*
 * Sealed concrete subclass of NpcTaunt_Dll that adds no members.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcTaunt : NpcTaunt_Dll { }
}
