/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 2000.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncFengMoPan : NpcFuncData
    {		
		public override int funcType { get { return 2000; } }        
    }
}
