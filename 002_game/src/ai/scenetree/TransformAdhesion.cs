/*
 * Transform adhesion bit flags valued 1, 2, 4 and 8. There is no zero member, so an empty mask has
 * no name.
 */
using System;

namespace game.ai.scenetree
{
    [Flags]
    public enum TransformAdhesion
    {
        /*贴附角色的位置*/
        Position = 1 << 0,

        /*贴附角色朝向*/
        Rotate = 1 << 1,
        RotateY = 1 << 2,

        /*贴附角色的缩放*/
        Scale = 1 << 3
    }
}
