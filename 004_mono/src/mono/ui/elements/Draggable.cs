/*
 * Lua-callable Draggable_Dll subclass listed as UI/Draggable, requiring a RectTransform and left
 * open to subclassing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using pure.refactor.attributes;

using XLua;

using pure.ui;
using game.ui;
using game.mono;

namespace mono.ui.elements {
    [LuaCallCSharp]
    [AddComponentMenu("UI/Draggable", 36)]
    [RequireComponent(typeof(RectTransform))]
    public class Draggable : Draggable_Dll {
    }
}
