/*
 * Text-input control exposed to Lua, with behaviour from UITextInput_Dll.
 */
using UnityEngine;
using XLua;

namespace mono.ui.controls
{
    [AddComponentMenu("")]
    [ExecuteInEditMode]
    [LuaCallCSharp]
    public class UITextInput : pure.ui.UITextInput_Dll
    {
    }
}
