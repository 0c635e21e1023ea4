/*
 * Lua-callable, edit-mode UICombobox_Dll subclass hidden from the Add Component menu.
 */
using UnityEngine;
using UnityEngine.UI;

using XLua;

using pure.ui;

namespace mono.ui.controls {
    [LuaCallCSharp]
    [ExecuteInEditMode]
    [AddComponentMenu("")]
    public sealed class UICombobox : pure.ui.UICombobox_Dll {
    }
}
