/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 13.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncAssistantFight : NpcFuncData
    {
        public override int funcType { get { return 13; } }
    }
}
