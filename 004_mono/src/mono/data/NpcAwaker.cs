/*
 * Sealed concrete subclass of NpcAwaker_Dll with an empty body.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcAwaker : NpcAwaker_Dll
    {
    }
}
