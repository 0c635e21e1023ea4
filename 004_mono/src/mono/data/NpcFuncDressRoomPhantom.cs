/*
 * Sealed NpcFuncData subtype reporting funcType 15 and overriding useBody to true.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncDressRoomPhantom : NpcFuncData
    {
        public override int funcType { get { return 15; } }
        public override bool useBody { get { return true; } }
    }
}
