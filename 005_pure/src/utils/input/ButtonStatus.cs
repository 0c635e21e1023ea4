using System;
using pure.lua;
using XLua;

namespace pure.utils.input
{
    /// <summary>
    /// 按钮状态的枚举定义
    /// </summary>
    [LuaCallCSharp]
    [GCOptimize]
    [LuaNameSpace]
    [Flags]
    public enum ButtonStatus
    {
        /// <summary>
        /// 按下状态
        /// </summary>
        Press = 1,
        /// <summary>
        /// 释放状态
        /// </summary>
        Release = 2,
        /// <summary>
        /// 点击状态
        /// </summary>
        Click = 4
    }

}
