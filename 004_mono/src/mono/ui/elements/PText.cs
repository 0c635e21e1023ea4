/*
 * Lua-callable, edit-mode PText_Dll subclass listed as UI/Text.
 */
using UnityEngine;
using UnityEngine.UI;

using XLua;

using pure.ui;

namespace mono.ui.elements {
    [LuaCallCSharp]
    [AddComponentMenu("UI/Text")]
	[ExecuteInEditMode]
    public sealed class PText : PText_Dll {
    }
}
