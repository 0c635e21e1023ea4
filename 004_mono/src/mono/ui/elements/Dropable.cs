/*
 * Lua-callable PDropable_Dll subclass listed as UI/Dropable, requiring a RectTransform and left
 * open to subclassing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using XLua;

using pure.ui;
using pure.refactor.attributes;

using game.ui;
using game.mono;

namespace mono.ui.elements {
    [LuaCallCSharp]
    [AddComponentMenu("UI/Dropable", 36)]
    [RequireComponent(typeof(RectTransform))]
    public class Dropable : PDropable_Dll {
    }
}
