/*
 * Replacement flags; RawBackground is 1 and Water is 2, so both together give 3.
 */
using System;

namespace game.mono.isometric
{
    [Flags]
    public enum RenderReplaceMethod
    {
        /*反射原始的BackGround*/
        RawBackground = 1,

        Water = 1 << 1
    }
}
