/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 14.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncAssistantField : NpcFuncData
    {
        public override int funcType { get { return 14; } }
    }
}
