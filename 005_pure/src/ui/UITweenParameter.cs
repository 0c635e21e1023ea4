/*
 * Bit flags that name tween properties and combine; for example X | Y | Alpha is 1 + 2 + 32 = 35.
 */
using System;
using pure.lua;
using XLua;

namespace pure.ui
{
    [Flags]
    [LuaNameSpace]
    [GCOptimize]
    [LuaCallCSharp]
    public enum UITweenParameter
    {
        X = 1 << 0,
        Y = 1 << 1,

        ScaleX = 1 << 2,
        ScaleY = 1 << 3,

        RotateZ = 1 << 4,

        Alpha = 1 << 5,
        Color = 1 << 6,
    }
}
