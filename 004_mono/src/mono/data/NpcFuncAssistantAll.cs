/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 12.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncAssistantAll : NpcFuncData
    {
        public override int funcType { get { return 12; } }
    }
}
