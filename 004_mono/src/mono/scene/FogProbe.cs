using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 探查系统中的雾探测,探查者
    /// </summary>
    public class FogProbe : game.mono.mono.FogProbe_Dll
    {
    }
}
