/*
 * Unsealed concrete NpcCart_Dll subclass, open to further derivation.
 */
using game.mono.data.npc;

namespace mono.data
{
    public class NpcCart : NpcCart_Dll { }
}
