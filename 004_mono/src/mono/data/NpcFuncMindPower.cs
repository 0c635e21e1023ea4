/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 130.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncMindPower : NpcFuncData
    {
        public override int funcType { get { return 130; } }
    }
}
