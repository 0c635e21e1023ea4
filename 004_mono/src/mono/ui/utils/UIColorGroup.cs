/*
 * Edit-mode, Lua-callable sealed subclass of UIColorGroup_Dll, with no members.
 */
using UnityEngine;

using XLua;

using pure.ui;

namespace mono.ui.utils {
	[ExecuteInEditMode]
    [LuaCallCSharp]
    public sealed class UIColorGroup : UIColorGroup_Dll {
    }
}
