/*
 * Sealed Plot component that inherits everything it does from Plot_Dll.
 */
using game.mono.mono;
using UnityEngine;

namespace mono.scene
{
    public sealed class Plot : game.mono.mono.Plot_Dll
    {
    }
}
