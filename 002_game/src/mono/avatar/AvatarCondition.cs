/*
 * Serializable pair of an int name and an int value, passed to Lua without boxing.
 */
using System;
using XLua;

namespace game.mono.avatar
{
    /// <summary>
    ///     条件设置 
    /// </summary>
    [Serializable]
    [LuaCallCSharp]
    [GCOptimize]
    public struct AvatarCondition
    {
        public int name;
        public int value;
    }
}
