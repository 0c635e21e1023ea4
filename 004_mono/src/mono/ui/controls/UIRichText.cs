/*
 * Sealed rich-text control that is hidden from the Add Component menu, exposed to Lua, and
 * inherits UIRichText_Dll.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

namespace mono.ui.controls
{
    [AddComponentMenu("")]
    [ExecuteInEditMode]
    [LuaCallCSharp]
    public sealed class UIRichText : game.ui.UIRichText_Dll
    {
        
    }
}
