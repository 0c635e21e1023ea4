/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 6.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncResolve : NpcFuncData
    {     
        public override int funcType { get { return 6; } }
    }
}
