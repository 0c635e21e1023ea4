using UnityEngine;
using XLua;

namespace mono.ui.controls
{
    /// <summary>
    /// 资源显示
    /// </summary>
    [ExecuteInEditMode]
    [AddComponentMenu("")]
    [LuaCallCSharp]
    public sealed class UIResourceField : pure.ui.UIResourceField_Dll
    {
    }
}
