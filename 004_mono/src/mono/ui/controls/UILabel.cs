/*
 * Lua-callable, edit-mode UILabel_Dll subclass hidden from the Add Component menu.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.ui;

using XLua;

namespace mono.ui.controls {
    [LuaCallCSharp]
    [ExecuteInEditMode]
    [AddComponentMenu("")]
    public class UILabel : pure.ui.UILabel_Dll {
    }
}
