/*
 * Oil post effect that runs in edit mode; its behaviour comes from PostFx_Oil_Dll.
 */
using UnityEngine;

namespace mono.screen
{
    [ExecuteInEditMode]
    public class PostFx_Oil : game.mono.screen.PostFx_Oil_Dll
    {
    }
}
