/*
 * Sealed concrete subclass of NpcFuncBuildingDef_Dll that adds no members.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncBuildingDef : NpcFuncBuildingDef_Dll { }
}
