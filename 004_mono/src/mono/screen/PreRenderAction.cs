/*
 * Needs a Camera on the same object; all of its behaviour comes from PreRenderAction_Dll.
 */
using UnityEngine;

namespace mono.screen
{
    [RequireComponent(typeof(Camera))]
    public class PreRenderAction : game.mono.screen.PreRenderAction_Dll
    {
        
    }
}
