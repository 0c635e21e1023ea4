using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 区域动作
    /// </summary>
    public sealed class AreaAction : game.mono.area.AreaAction_Dll
    {
        
    }
}
