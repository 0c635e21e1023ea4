/*
 * Sealed component that takes all its behaviour from InstanceIdCollection_Dll.
 */
using UnityEngine;

namespace mono.scene
{
    public sealed class InstanceIDCollection : pure.scene.InstanceIdCollection_Dll
    {
    }
}
