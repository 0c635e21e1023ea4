/*
 * Sealed concrete subclass of NpcGroup_Dll with an empty body.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcGroup : NpcGroup_Dll
    {
    }
}
