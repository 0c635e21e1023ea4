/*
 * Lua-callable UIBackground_Dll subclass that runs in edit mode and is hidden from the Add
 * Component menu.
 */
using UnityEngine;

using pure.ui;
using pure.refactor.attributes;

using XLua;

namespace mono.ui.controls {
    [LuaCallCSharp]
	[ExecuteInEditMode]
    [AddComponentMenu("")]
    public class UIBackground : UIBackground_Dll {
    }
}
