/*
 * Lua-callable subclass of pure.ui.UIPrefabReplace_Dll, declaring no members of its own.
 */
using UnityEngine;

using XLua;

using pure.ui;

namespace mono.ui.controls {
    [LuaCallCSharp]
    public class UIPrefabReplace : pure.ui.UIPrefabReplace_Dll {
    }
}
