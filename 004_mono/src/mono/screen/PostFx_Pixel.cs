/*
 * Non-sealed post effect that takes all its behaviour from PostFx_Pixel_Dll.
 */
using UnityEngine;

namespace mono.screen
{
    public class PostFx_Pixel : game.mono.screen.PostFx_Pixel_Dll
    {
    }
}
