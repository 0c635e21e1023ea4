/*
 * Sealed post effect that takes all its behaviour from PostFx_CatoonOutline_Dll.
 */
using UnityEngine;

namespace mono.screen
{
    public sealed class PostFx_CatoonOutline : game.mono.screen.PostFx_CatoonOutline_Dll
    {
    }
}
