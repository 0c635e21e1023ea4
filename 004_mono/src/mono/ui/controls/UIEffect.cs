using UnityEngine;
using UnityEngine.EventSystems;

using pure;
using pure.attributes;
using pure.native.math;
using pure.refactor.attributes;
using pure.unity.utility;

using XLua;

using game.misc;
using game.mono.ui;
using game.ui;

namespace mono.ui.controls {
    /// <summary>
    /// Exposed to Lua; effect handling comes from UIEffect_Dll.
    /// </summary>
    [LuaCallCSharp]
    public sealed class UIEffect : game.ui.UIEffect_Dll {
    }
}
