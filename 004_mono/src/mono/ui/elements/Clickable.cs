/*
 * Lua-callable PClickable_Dll subclass listed as UI/Clickable; Unity adds a RectTransform when the
 * object lacks one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using XLua;

using pure;
using pure.refactor.attributes;
using pure.ui;

namespace mono.ui.elements {
    [LuaCallCSharp]
    [AddComponentMenu("UI/Clickable", 36)]
    [RequireComponent(typeof(RectTransform))]
    public sealed class Clickable : PClickable_Dll {
    }
}
