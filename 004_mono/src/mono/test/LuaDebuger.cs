using System.Net.Sockets;
using UnityEngine;

namespace mono.test
{
    /// <summary>
    /// Lua调试模式
    /// </summary>
    public class LuaDebuger :MonoBehaviour
    {
    }
}
