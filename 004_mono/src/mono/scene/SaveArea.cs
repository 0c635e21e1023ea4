/*
 * Edit-mode SaveArea_Dll component; Unity adds an EventAreaInvoke along with it.
 */
using game.mono.mono;
using UnityEngine;

namespace mono.scene
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(EventAreaInvoke))]
    public sealed class SaveArea : SaveArea_Dll { }
}
