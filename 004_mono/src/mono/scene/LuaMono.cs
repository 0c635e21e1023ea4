/*
 * Sealed scene component; all of its behaviour comes from LuaMono_Dll.
 */
using System.Net.Sockets;
using UnityEngine;

namespace mono.scene
{
    public sealed class LuaMono : game.mono.mono.LuaMono_Dll
    {
        
    }
}
