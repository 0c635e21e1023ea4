/*
 * Sealed concrete subclass of NpcFuncPanel_Dll that adds no members.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncPanel : NpcFuncPanel_Dll { }
}
