/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 9.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncToken : NpcFuncData
    {
        public override int funcType { get { return 9; } }
    }
}
