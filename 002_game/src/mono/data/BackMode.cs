/*
 * Back flags valued 1, 2 and 4; BackBirth plus Cache gives 5, and there is no zero member.
 */
using System;

namespace game.mono.data
{
    [Flags]
    public enum BackMode
    {
        /*回到出生点*/
        BackBirth = 1,
        /*回到AI树设定的位置*/
        BackTree = 1 << 1,
        /*Cache模式*/
        Cache = 1 << 2
    }
}
