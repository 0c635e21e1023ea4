/*
 * Sealed screen component whose whole behaviour comes from DistortPlane_Dll.
 */
using UnityEngine;

namespace mono.screen
{
    public sealed class DistortPlane:game.mono.screen.DistortPlane_Dll
    {
    }
}
