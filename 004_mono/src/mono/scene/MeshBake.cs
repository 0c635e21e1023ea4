/*
 * Sealed component that takes all its behaviour from the MeshBake_Dll base.
 */
using System.Net.Sockets;
using UnityEngine;

namespace mono.scene
{
    public sealed class MeshBake : game.mono.fx.MeshBake_Dll
    {
    }
}
