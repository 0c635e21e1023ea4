/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 2.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncRepair : NpcFuncData
    {
        public override int funcType { get { return 2; } }
    }
}
