/*
 * Sealed component whose whole behaviour is inherited from MovieMaterial_Dll.
 */
using game.mono.fx;
using UnityEngine;

namespace mono.scene
{
    public sealed class MovieMaterial : game.mono.fx.MovieMaterial_Dll
    {
    }
}
