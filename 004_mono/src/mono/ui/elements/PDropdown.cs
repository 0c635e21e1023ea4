/*
 * Lua-callable, edit-mode PDropDown_Dll subclass listed as UI/Dropdown; Unity adds a RectTransform
 * when the object lacks one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using XLua;

using pure.refactor.attributes;
using pure.ui;

namespace mono.ui.elements {
    [LuaCallCSharp]
    [AddComponentMenu("UI/Dropdown", 34)]
    [RequireComponent(typeof(RectTransform))]
    [ExecuteInEditMode]
    public sealed class PDropdown : PDropDown_Dll {
    }
}
