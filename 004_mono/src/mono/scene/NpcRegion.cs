/*
 * Sealed component that takes all its behaviour from NpcRegion_Dll.
 */
using UnityEngine;

namespace mono.scene
{
    public sealed class NpcRegion : game.mono.data.npc.NpcRegion_Dll
    {
    }
}
