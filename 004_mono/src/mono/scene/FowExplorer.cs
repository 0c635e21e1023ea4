using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 探索系统探查
    /// </summary>
    public sealed class FowExplorer : game.mono.fow.FowExploror_Dll
    {
    }
}
