/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 3.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncBBWanted : NpcFuncData
    {
        public override int funcType { get { return 3; } }
    }
}
