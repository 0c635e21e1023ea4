/*
 * Sealed NpcFuncData subtype reporting funcType 16 and overriding useBody to true.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncDressRoomHelmet : NpcFuncData
    {
        public override int funcType { get { return 16; } }
        public override bool useBody { get { return true; } }
    }
}
