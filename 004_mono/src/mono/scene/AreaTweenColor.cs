/*
 * Sealed scene component; its whole behaviour comes from the AreaTweenColor_Dll base.
 */
using UnityEngine;

namespace mono.scene
{
    public sealed class AreaTweenColor : game.mono.area.AreaTweenColor_Dll
    {
        
    }
}
