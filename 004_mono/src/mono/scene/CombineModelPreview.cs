using game.mono.mono;
using pure.utils.json;
using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 关卡预览
    /// </summary>
    [ExecuteInEditMode]
    public sealed class CombineModelPreview : game.mono.mono.CombineModelPreview_Dll
    {
        
    }
}
