/*
 * Lua-callable PTouchableRect_Dll subclass listed as UI/TouchableRect, requiring a RectTransform.
 */
using game.ui;
using pure.ui;
using UnityEngine;
using XLua;

namespace mono.ui.elements {
    [LuaCallCSharp]
    [RequireComponent(typeof(RectTransform))]
    [AddComponentMenu("UI/TouchableRect", 34)]
    public sealed class TouchableRect : PTouchableRect_Dll {
    }
}
