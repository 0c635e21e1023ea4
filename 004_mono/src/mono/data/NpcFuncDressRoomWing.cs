/*
 * Sealed NpcFuncData subtype reporting funcType 17 and overriding useBody to true.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncDressRoomWing : NpcFuncData
    {
        public override int funcType { get { return 17; } }
        public override bool useBody { get { return true; } }
    }
}
