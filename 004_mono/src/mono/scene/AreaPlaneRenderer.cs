/*
 * Sealed scene component whose whole behaviour comes from the AreaPlaneRenderer_Dll base.
 */
using UnityEngine;

namespace mono.scene
{
    public sealed class AreaPlaneRenderer : game.mono.isomono.AreaPlaneRenderer_Dll
    {
        
    }
}
