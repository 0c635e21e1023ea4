using System.Net.Sockets;
using UnityEngine;

namespace mono.scene
{
    /// <summary>
    /// 自定义数据
    /// </summary>
    public sealed class CustomData : game.mono.mono.CustomData_Dll
    {
    }
}
