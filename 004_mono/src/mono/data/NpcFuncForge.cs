/*
 * Sealed concrete subclass of NpcFuncForge_Dll that adds no members.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncForge : NpcFuncForge_Dll { }
}
