/*
 * Lua-callable, edit-mode PBar_Dll subclass listed as UI/Bar; Unity adds a RectTransform when one
 * is missing.
 */
using UnityEngine;
using UnityEngine.UI;

using XLua;

using pure.ui;
using pure.refactor.attributes;

namespace mono.ui.elements {
	[LuaCallCSharp]
	[ExecuteInEditMode]
	[RequireComponent(typeof(RectTransform))]
	[AddComponentMenu("UI/Bar", 33)]
	public sealed class Bar : PBar_Dll {
	}
}
