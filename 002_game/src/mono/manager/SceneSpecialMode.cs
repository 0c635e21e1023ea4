using System;
using pure.lua;
using XLua;

namespace game.mono.manager
{
    /// <summary>
    /// Bit flags exposed to Lua. Plot | IOLock is 1 + 4 = 5, and all four together are 15.
    /// </summary>
    [Flags]
    [LuaCallCSharp]
    [GCOptimize]
    [LuaNameSpace]
    public enum SceneSpecialMode
    {
        None = 0,

        /// <summary>
        ///     剧情模式
        /// </summary>
        Plot = 1,

        /// <summary>
        ///     达成模式
        /// </summary>
        Episode = 1 << 1,

        /// <summary>
        ///     操纵锁定模式
        /// </summary>
        IOLock = 1 << 2,

        /// <summary>
        /// 剧情前缀模式
        /// </summary>
        PlotPrefix = 1 << 3
    }
}
