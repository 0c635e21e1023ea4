using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

namespace mono.ui.controls
{
    /// <summary>
    /// 星星评级控件
    /// </summary>
    [AddComponentMenu("")]
    [ExecuteInEditMode]
    [LuaCallCSharp]
    public sealed class UIStar : pure.ui.UIStar_Dll
    {
        
    }
}
