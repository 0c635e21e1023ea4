/*
 * Sealed NpcFuncData subtype reporting funcType 18 and overriding useBody to true.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncDressRoomFashion : NpcFuncData
    {
        public override int funcType { get { return 18; } }
        public override bool useBody { get { return true; } }
    }
}
