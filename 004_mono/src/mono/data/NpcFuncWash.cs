/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 19.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncWash : NpcFuncData
    {
        public override int funcType { get { return 19; } }
    }
}
