/*
 * Lua-callable, edit-mode sealed subclass of RTSpace_Dll, declaring no members of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using pure.refactor.attributes;
using pure.ui;

using XLua;

using game.ui;

namespace mono.ui.space {
	[LuaCallCSharp]
	[ExecuteInEditMode]
    public sealed class RTSpace : RTSpace_Dll {
    }
}
