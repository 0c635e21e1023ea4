/*
 * Exposes game.ui.ComboList_Dll as a Lua-callable class under mono.ui.controls, adding no members.
 */
using UnityEngine;

using XLua;

namespace mono.ui.controls {
    [LuaCallCSharp]
    public class ComoboList : game.ui.ComboList_Dll {
    }
}
