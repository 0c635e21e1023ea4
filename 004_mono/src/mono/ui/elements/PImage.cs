/*
 * Lua-callable, edit-mode PImage_Dll subclass listed in the component menu as UI/Image.
 */
using UnityEngine;
using UnityEngine.UI;

using XLua;

using pure.refactor.attributes;
using pure.ui;

namespace mono.ui.elements {
    [LuaCallCSharp]
    [AddComponentMenu("UI/Image", 35)]
    [ExecuteInEditMode]
    public sealed class PImage : PImage_Dll {
    }
}
