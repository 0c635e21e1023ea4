/*
 * Sealed concrete subclass of NpcFuncFieldEntrance_Dll that adds no members.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncFieldEntrance : NpcFuncFieldEntrance_Dll { }
}
