using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 组
    /// </summary>
    public sealed class AreaRendererGroup : game.mono.area.AreaRendererGroup_Dll
    {
    }
}
