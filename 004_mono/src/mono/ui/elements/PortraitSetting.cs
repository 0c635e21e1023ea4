using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AssetBundles;

using XLua;

using pure;
using pure.ui;
using pure.attributes;
using pure.native.math;
using pure.logic.data;

using game.data;
using game.misc;
using game.ui;
using game.mono;
using game.act;
using game.mono.action;

namespace mono.ui.elements {
    /// <summary>
    /// Lua-visible portrait setup that also runs in edit mode.
    /// </summary>
    [LuaCallCSharp]
	[ExecuteInEditMode]
    public sealed class PortraitSetting : PortraitSetting_Dll {
    }
}
