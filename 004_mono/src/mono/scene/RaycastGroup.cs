/*
 * Sealed RaycastGroup_Dll component whose Unity callbacks also run in edit mode.
 */
using game.mono.mono;
using UnityEngine;

namespace mono.scene
{
    [ExecuteInEditMode]
    public sealed class RaycastGroup : RaycastGroup_Dll { }
}
