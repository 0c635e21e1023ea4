using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 25D剔除
    /// </summary>
    public sealed class Culling25D : game.mono.isomono.Culling25D_Dll
    {
    }
}
