/*
 * Sealed concrete subclass of NpcFuncGeneric_Dll that adds no members.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncGeneric : NpcFuncGeneric_Dll { }
}
