/*
 * Non-sealed post effect that inherits everything it does from PostFx_Distortion_Dll.
 */
using UnityEngine;

namespace mono.screen
{
    public class PostFx_Distortion : game.mono.screen.PostFx_Distortion_Dll
    {
    }
}
