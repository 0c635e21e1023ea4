using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 探索系统特效
    /// </summary>
    public sealed class FowEffect : game.mono.fow.FowEffect_Dll
    {
    }
}
