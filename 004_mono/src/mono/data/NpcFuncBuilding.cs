/*
 * Sealed concrete subclass of NpcFuncBuilding_Dll that adds no members.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncBuilding : NpcFuncBuilding_Dll { }
}
