/*
 * Lua-callable, edit-mode PRichText_Dll subclass listed as UI/Rich Text.
 */
using UnityEngine;

using XLua;

using game.ui;

namespace mono.ui.elements {
    [LuaCallCSharp]
    [AddComponentMenu("UI/Rich Text", 39)]
    [ExecuteInEditMode]
    public sealed class RichText : PRichText_Dll {
    }
}
