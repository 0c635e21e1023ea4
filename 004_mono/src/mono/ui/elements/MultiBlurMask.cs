/*
 * Lua-callable sealed subclass of MultiBlurMask_Dll, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using XLua;

using pure.ui;

using game.ui;

namespace mono.ui.elements {
	[LuaCallCSharp]
    public sealed class MultiBlurMask : MultiBlurMask_Dll {
    }
}
