/*
 * Lua-callable, edit-mode PTab_Dll subclass listed as UI/Tab Button and requiring a RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;



namespace mono.ui.elements {
    [XLua.LuaCallCSharp]
	[ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    [AddComponentMenu("UI/Tab Button", 37)]
    public sealed class Tab : pure.ui.PTab_Dll {
    }
}
