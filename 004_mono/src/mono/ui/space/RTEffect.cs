/*
 * Lua-callable, edit-mode sealed subclass of RTEffect_Dll, declaring no members.
 */
using UnityEngine;

using pure.refactor.attributes;

using XLua;

using game.ui;

namespace mono.ui.space {
	[LuaCallCSharp]
	[ExecuteInEditMode]
    public sealed class RTEffect : RTEffect_Dll {
    }
}
