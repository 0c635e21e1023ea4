/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 500.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncAchievement : NpcFuncData
    {
        public override int funcType { get { return 500; } }
    }
}
