using pure.ui;
using UnityEngine;
using XLua;

namespace mono.ui.controls
{
    /// <summary>
    /// 单选按钮
    /// </summary>
    [AddComponentMenu("")]
    [ExecuteInEditMode]
    [LuaCallCSharp]
    public sealed class UIRadioButton : UIRadioButton_Dll
    {
        
    }
}
