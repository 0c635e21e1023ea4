/*
 * Lua-callable UITween_Dll subclass; Unity adds a RectTransform when one is missing.
 */
using UnityEngine;
using UnityEngine.Events;

using XLua;

using pure.ui;

namespace mono.ui.utils {
	[LuaCallCSharp]
	[RequireComponent(typeof(RectTransform))]
    public sealed class UITween : UITween_Dll {
    }
}
