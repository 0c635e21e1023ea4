/*
 * Lua-callable sealed subclass of game.ui.UIEffect_Dll, declaring no members of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using pure;
using pure.refactor.attributes;

using XLua;

using game.ui;

namespace mono.ui.controls {
    [LuaCallCSharp]
    public sealed class UIEffect : game.ui.UIEffect_Dll {
    }
}
