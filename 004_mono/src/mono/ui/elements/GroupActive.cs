/*
 * Lua-callable sealed subclass of GroupActive_Dll, declaring no members.
 */
using UnityEngine;

using XLua;

using game.ui;

namespace mono.ui.elements {
    [LuaCallCSharp]
    public sealed class GroupActive : GroupActive_Dll {
    }
}
