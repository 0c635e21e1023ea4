/*
 * Lua-callable, edit-mode UIPortrait_Dll subclass hidden from the Add Component menu.
 */
using UnityEngine;
using UnityEngine.UI;

using pure;

using XLua;


namespace mono.ui.controls {
    [LuaCallCSharp]
    [ExecuteInEditMode]
    [AddComponentMenu("")]
    public sealed class UIPortrait : game.ui.UIPortrait_Dll {
    }
}
