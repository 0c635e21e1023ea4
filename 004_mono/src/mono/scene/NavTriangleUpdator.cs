/*
 * Non-sealed component; everything it does is inherited from NavTriangleUpdator_Dll.
 */
using UnityEngine;

namespace mono.scene
{
    public class NavTriangleUpdator : game.mono.mono.NavTriangleUpdator_Dll
    {
        
    }
}
