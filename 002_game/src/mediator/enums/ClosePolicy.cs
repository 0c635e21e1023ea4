/*
 * Close-outside flags valued 1, 2 and 4, combinable bitwise.
 */
using System;

namespace game.mediator.enums
{
    [Flags]
    public enum ClosePolicy
    {
        CloseAsPressOutSide = 1,
        CloseAsReleaseOutSide = 1 << 1,
        CloseAsClickOutSide = 1 << 2
    }
}
