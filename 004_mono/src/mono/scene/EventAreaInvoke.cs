using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 区域
    /// </summary>
    public sealed class EventAreaInvoke : game.mono.area.EventAreaInvoke_Dll
    {
    }
}
