/*
 * Lua-callable, edit-mode PPolyImage_Dll subclass listed in the component menu as UI/Poly Image.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.ui;
using pure.refactor.attributes;

using XLua;


namespace mono.ui.elements {
    [LuaCallCSharp]
    [AddComponentMenu("UI/Poly Image", 35)]
    [ExecuteInEditMode]
    public sealed class PolyImage : PPolyImage_Dll {
    }
}
