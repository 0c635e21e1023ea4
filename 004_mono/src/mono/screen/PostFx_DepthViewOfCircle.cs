/*
 * Sealed post effect that runs in edit mode, with behaviour from PostFx_DepthViewOfCircle_Dll.
 */
using UnityEngine;

namespace mono.screen
{
    [ExecuteInEditMode]
    public sealed class PostFx_DepthViewOfCircle : game.mono.screen.PostFx_DepthViewOfCircle_Dll
    {
    }
}
