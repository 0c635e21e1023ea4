/*
 * Non-sealed post effect whose whole behaviour comes from PostFx_RadiaBlur_Dll.
 */
using UnityEngine;

namespace mono.screen
{
    public class PostFx_RadiaBlur : game.mono.screen.PostFx_RadiaBlur_Dll
    {
    }
}
