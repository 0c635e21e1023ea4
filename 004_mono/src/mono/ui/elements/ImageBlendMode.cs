/*
 * Edit-mode, Lua-callable sealed subclass of PImageBlendMode_Dll, with no members.
 */
using UnityEngine;
using XLua;

using pure.ui;

namespace mono.ui.elements {
	[ExecuteInEditMode]
	[LuaCallCSharp]
    public sealed class ImageBlendMode : PImageBlendMode_Dll {
    }
}
