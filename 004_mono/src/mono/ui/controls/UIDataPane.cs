/*
 * Lua-callable, edit-mode UIDataPane_Dll subclass hidden from the Add Component menu.
 */
using UnityEngine;


using XLua;

using game.ui;

namespace mono.ui.controls {
    [LuaCallCSharp]
    [AddComponentMenu("")]
    [ExecuteInEditMode]
    public sealed class UIDataPane : game.ui.UIDataPane_Dll {
    }
}
