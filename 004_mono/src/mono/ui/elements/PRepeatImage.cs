/*
 * Lua-callable, edit-mode PRepeatImage_Dll subclass listed in the component menu as UI/Repeat
 * Image.
 */
using UnityEngine;
using UnityEngine.UI;

using pure.ui;
using pure.refactor.attributes;
using XLua;


namespace mono.ui.elements {
    [LuaCallCSharp]
    [AddComponentMenu("UI/Repeat Image")]
    [ExecuteInEditMode]
    public sealed class PRepeatImage : PRepeatImage_Dll {
    }
}
