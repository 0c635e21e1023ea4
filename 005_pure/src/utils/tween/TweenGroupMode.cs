/*
 * Two execution modes for a tween group: Sequential is 0, Concurrent is 1.
 */
using UnityEngine;
using XLua;

namespace pure.utils.tween
{
    /// <summary>
    /// 缓动组的执行模式
    /// </summary>
    [GCOptimize]
    [LuaCallCSharp]
    public enum TweenGroupMode
    {
        Sequential = 0,
        Concurrent = 1,
    }
}
