/*
 * A serializable range that adds no fields to RangeBase.
 */
using System;

namespace game.mono.range
{
    [Serializable]
    public class Range_Data : RangeBase
    {
    }
}
