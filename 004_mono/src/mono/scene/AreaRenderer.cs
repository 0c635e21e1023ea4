/*
 * Sealed scene component; everything it does is inherited from AreaRenderer_Dll.
 */
using System.Net.Sockets;
using UnityEngine;

namespace mono.scene
{
    public sealed class AreaRenderer : game.mono.area.AreaRenderer_Dll
    {
        
    }
}
