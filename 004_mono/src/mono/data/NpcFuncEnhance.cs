/*
 * Sealed NpcFuncData subtype reporting funcType 5 and overriding useBody to true.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncEnhance : NpcFuncData
    {
        public override int funcType { get { return 5; } }
        public override bool useBody { get { return true; } }
    }
}
