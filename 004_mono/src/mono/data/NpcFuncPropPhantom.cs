/*
 * Sealed NpcFuncData subtype reporting funcType 11 and overriding useBody to true.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncPropPhantom:  NpcFuncData
    {		
        public override int funcType { get { return 11; } }
		public override bool useBody { get {return true;} }
    }
}
