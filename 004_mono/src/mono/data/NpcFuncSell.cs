/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 1.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncSell : NpcFuncData
    {        
        public override int funcType { get { return 1; } }
    }
}
