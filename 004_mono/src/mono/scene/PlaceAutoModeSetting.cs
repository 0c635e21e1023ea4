using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 区域配置
    /// </summary>
    public class PlaceAutoModeSetting : game.mono.mono.PlaceAutoModeSetting_Dll
    {
    }
}
