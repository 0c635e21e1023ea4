/*
 * Text-area control that runs in edit mode, is exposed to Lua, and inherits UITextArea_Dll.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

namespace mono.ui.controls
{
    [ExecuteInEditMode]
    [AddComponentMenu("")]
    [LuaCallCSharp]
    public class UITextArea: game.ui.UITextArea_Dll
    {
    }
}
