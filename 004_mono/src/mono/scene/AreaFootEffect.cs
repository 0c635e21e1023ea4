using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 角色脚印特效
    /// </summary>
    public sealed class AreaFootEffect : game.mono.area.AreaFootEffect_Dll
    {
    }
}
