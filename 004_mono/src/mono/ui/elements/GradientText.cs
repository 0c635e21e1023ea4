/*
 * Lua-callable, edit-mode PGradientText_Dll subclass listed in the component menu as UI/Gradient
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;

using XLua;

using pure.ui;
using pure.refactor.attributes;

namespace mono.ui.elements {
    [LuaCallCSharp]
    [AddComponentMenu("UI/Gradient Text", 33)]
    [ExecuteInEditMode]
    public sealed class GradientText : PGradientText_Dll {
    }
}
