/*
 * Sealed concrete subclass of NpcInstance_Dll that adds no members.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcInstance : NpcInstance_Dll  { }
}
