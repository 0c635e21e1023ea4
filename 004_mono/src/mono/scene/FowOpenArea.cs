using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 区域方向
    /// </summary>
    public sealed class FowOpenArea : game.mono.fow.FowOpenArea_Dll
    {
    }
}
