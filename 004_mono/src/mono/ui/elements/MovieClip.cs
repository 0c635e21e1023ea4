/*
 * Lua-callable, edit-mode PMovieClip_Dll subclass tagged UIDllAttribute and listed as
 * UI/MovieClip.
 */
using UnityEngine;

using pure.ui;
using pure.refactor.attributes;

using XLua;

namespace mono.ui.elements {
	[LuaCallCSharp]
	[ExecuteInEditMode]
	[UIDllAttribute]
	[AddComponentMenu("UI/MovieClip", 34)]
    public sealed class MovieClip : PMovieClip_Dll {
    }
}
