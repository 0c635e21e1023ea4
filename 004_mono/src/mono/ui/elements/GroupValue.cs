/*
 * Closes ArrayValue_Dll over bool, Color, float, int and string, giving each element type its own
 * Lua-callable sealed class; all five declare no members.
 */
using game.ui;
using UnityEngine;
using XLua;

// ReSharper disable once CheckNamespace
namespace mono.ui.elements {
    [LuaCallCSharp]
    public sealed class GroupBoolean : ArrayValue_Dll<bool> {
    }

    [LuaCallCSharp]
    public sealed class GroupColor : ArrayValue_Dll<Color> {
    }

    [LuaCallCSharp]
    public sealed class GroupFloat : ArrayValue_Dll<float> {
    }

    [LuaCallCSharp]
    public sealed class GroupInt : ArrayValue_Dll<int> {
    }

    [LuaCallCSharp]
    public sealed class GroupString : ArrayValue_Dll<string> {
    }
}
