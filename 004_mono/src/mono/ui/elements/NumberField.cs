/*
 * Edit-mode, Lua-callable NumberField_Dll subclass listed in the component menu as UI/NumberField.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using XLua;

using pure.ui;

namespace mono.ui.elements {
	[ExecuteInEditMode]
	[LuaCallCSharp]
	[AddComponentMenu("UI/NumberField", 33)]
    public sealed class NumberField : pure.ui.NumberField_Dll {
    }
}
