/*
 * Direction flags; Left plus Right gives 12, and None, with value zero, means no bits are set.
 */
using System;

namespace game.mono.data
{
    [Flags]
    public enum AssistLocation
    {
        None = 0,
        Forward = 1,
        Backward = 2,
        Left = 4,
        Right = 8
    }
}
