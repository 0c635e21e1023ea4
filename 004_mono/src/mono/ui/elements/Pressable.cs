/*
 * Lua-callable sealed subclass of PPressable_Dll, listed in the component menu as UI/Pressable.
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
    [AddComponentMenu("UI/Pressable", 36)]
    public sealed class Pressable : PPressable_Dll {
    }
}
