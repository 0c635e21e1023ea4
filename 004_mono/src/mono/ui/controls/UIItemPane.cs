/*
 * Lua-callable ItemPane_Dll subclass whose Unity callbacks also run in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;
using XLua;
using game.ui;
using pure.refactor.attributes;

namespace mono.ui.controls {
    [LuaCallCSharp]
    [ExecuteInEditMode]
    public sealed class UIItemPane : ItemPane_Dll {
    }
}
