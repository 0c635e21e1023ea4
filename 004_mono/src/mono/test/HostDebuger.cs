using game.debug;
using UnityEngine;

namespace mono.test
{
    /// <summary>
    /// 主机调试模式
    /// </summary>
    public sealed class HostDebuger :HostDebug_Dll
    {
    }
}
