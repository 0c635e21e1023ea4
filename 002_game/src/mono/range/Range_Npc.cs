/*
 * A serializable range that adds an NpcRangeUsage value.
 */
using System;

namespace game.mono.range
{
    [Serializable]
    public class Range_Npc : RangeBase
    {
        public NpcRangeUsage usage;
    }
}
