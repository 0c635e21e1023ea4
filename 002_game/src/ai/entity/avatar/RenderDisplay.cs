/*
 * Bit flags that select what an avatar renders; each member is its own bit, so DisplayMain |
 * DisplayAnimation is 0x000C.
 */
using System;

namespace game.ai.entity.avatar
{
    [Flags]
    public enum RenderDisplay
    {

        DisplayNone = 0,

        DisplayBone = 0x0001,

        DisplayAux = 0x0002,

        DisplayMain = 0x0004,

        DisplayAnimation = 0x0008,

        DisplayInstance = 0x0010,

        FullBody = 0x0020,

        P3 = 0x0040,

        P4 = 0x0080,

        NoWeapon = 0x0100,

    }
}
