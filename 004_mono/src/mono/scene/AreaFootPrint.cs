using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 简化的脚印
    /// </summary>
    public sealed class AreaFootPrint : game.mono.area.AreaFootPrint_Dll
    {
    }
}
