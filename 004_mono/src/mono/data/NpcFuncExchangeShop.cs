/*
 * Sealed concrete subclass of NpcFuncExchangeShop_Dll that adds no members.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncExchangeShop : NpcFuncExchangeShop_Dll { }
}
