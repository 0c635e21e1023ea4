/*
 * Sealed scene component whose whole behaviour comes from PlaceRoot_Dll.
 */
using UnityEngine;

namespace mono.scene
{
    public sealed class PlaceRoot : game.mono.mono.PlaceRoot_Dll
    {
    }
}
