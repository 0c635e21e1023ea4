/*
 * Lua-callable, edit-mode pure.ui.PStar_Dll subclass listed as UI/Star; Unity adds a RectTransform
 * when one is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using XLua;

using pure.refactor.attributes;
using pure.ui;

namespace mono.ui.elements {
    [LuaCallCSharp]
	[ExecuteInEditMode]
	[RequireComponent(typeof(RectTransform))]
    [AddComponentMenu("UI/Star", 36)]
    public sealed class Star : pure.ui.PStar_Dll {
    }
}
