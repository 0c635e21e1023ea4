/*
 * Sound flags valued 1, 2 and 4; StopAtEnd plus Loop gives 5.
 */
using System;

namespace game.mono.animator.sound
{
    [Flags]
    public enum PlayMaskMode
    {
        StopAtEnd = 1,
        NewSource = 1 << 1,
        /*切割动画是否循环播放*/
        Loop = 1 << 2
    }
}
