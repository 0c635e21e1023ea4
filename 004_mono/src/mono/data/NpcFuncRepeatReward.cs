/*
 * Sealed NpcFuncData subtype whose funcType is the fixed code 110.
 */
using game.mono.data.npc;

namespace mono.data
{
    public sealed class NpcFuncRepeatReward : NpcFuncData
    {
        public override int funcType { get { return 110; } }
    }
}
