/*
 * Colour post effect that runs in edit mode; its logic is inherited from PostFx_Color_Dll.
 */
using System.Net.Sockets;
using UnityEngine;

namespace mono.screen
{
    [ExecuteInEditMode]
    public class PostFx_Color : game.mono.screen.PostFx_Color_Dll
    {
        
    }
}
