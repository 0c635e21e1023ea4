using System;
using pure.lua;

namespace game.mono.data
{
    /*状态的控制类型*/
    [Flags]
    [LuaNameSpace]
    public enum BuffControlMode
    {
        /*加速度*/
        Speed = 1,
        /*攻击目标变更为自己阵营*/
        Blind = 1 << 1,
        /*混乱状态*/
        Chaos = 1 << 2,
        /*眩晕状态*/
        Vertigo = 1 << 3,
        /*冰冻状态*/
        Frozen = 1 << 5
    }
}
