/*
 * Sealed concrete subclass of NpcFuncRandomShop_Dll with an empty body.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncRandomShop : NpcFuncRandomShop_Dll
    {
    }
}
