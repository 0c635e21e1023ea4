/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 4.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncBBDelegate : NpcFuncData
    {
        public override int funcType { get { return 4; } }
    }
}
