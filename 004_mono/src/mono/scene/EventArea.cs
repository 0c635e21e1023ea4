using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 区域
    /// </summary>
    public sealed class EventArea : game.mono.area.EventArea_Dll
    {
        
    }
}
