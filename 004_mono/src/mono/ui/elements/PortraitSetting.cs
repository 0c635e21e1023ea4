/*
 * Lua-callable sealed subclass of PortraitSetting_Dll whose callbacks also run in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

using XLua;

using pure;
using pure.ui;

using game.ui;
using game.mono;

namespace mono.ui.elements {
    [LuaCallCSharp]
	[ExecuteInEditMode]
    public sealed class PortraitSetting : PortraitSetting_Dll {
    }
}
