/*
 * Sealed Navigator component; all of its behaviour comes from Navigator_Dll.
 */
using UnityEngine;

namespace mono.scene
{
    public sealed class Navigator : game.physic.Navigator_Dll
    {
        
    }
}
