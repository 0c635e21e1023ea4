/*
 * Mouse action bit flags; Down, Up, Hold and Click can be OR-combined, and None is zero.
 */
using System;
using pure.lua;

namespace pure.utils.input
{
    /// <summary>
    /// 鼠标行为的枚举定义
    /// </summary>
    [LuaNameSpace]
    [Flags]
    public enum IOAction
    {
        /// <summary>
        /// 无行为
        /// </summary>
        None = 0,
        Down = 1,
        Up = 2,
        Hold = 4,
        Click = 8
    }
}
