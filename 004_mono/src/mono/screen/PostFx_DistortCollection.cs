/*
 * Sealed post effect whose whole behaviour comes from PostFx_DistortCollect_Dll.
 */
using UnityEngine;

namespace mono.screen
{
    public sealed class PostFx_DistortCollection : game.mono.screen.PostFx_DistortCollect_Dll
    {
    }
}
