/*
 * Lua-callable sealed subclass of pure.ui.OversizeImage_Dll whose callbacks also run in edit mode.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using XLua;

using pure.refactor.attributes;
using pure.ui;

namespace mono.ui.elements {
	[LuaCallCSharp]
	[ExecuteInEditMode]
    public sealed class OversizeImage : pure.ui.OversizeImage_Dll {
    } 
}
