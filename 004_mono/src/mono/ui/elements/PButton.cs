/*
 * Lua-callable, edit-mode PButton_Dll subclass shown in the component menu as UI/Button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using XLua;

using pure.refactor.attributes;
using pure.ui;

namespace mono.ui.elements {
    [LuaCallCSharp]
    [AddComponentMenu("UI/Button")]
	[ExecuteInEditMode]
    public sealed class PButton : PButton_Dll {
    }
}
