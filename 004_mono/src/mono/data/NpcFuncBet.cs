/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 10.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncBet : NpcFuncData
    {
        public override int funcType { get { return 10; } }
    }
}
