using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

namespace mono.ui.controls
{
    /// <summary>
    /// 滑块
    /// </summary>
    [AddComponentMenu("")]
    [ExecuteInEditMode]
    [LuaCallCSharp]
    public sealed class UISlider : pure.ui.UISlider_Dll
    {
        
    }
}
