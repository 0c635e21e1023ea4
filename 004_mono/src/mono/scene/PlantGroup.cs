/*
 * Sealed component that inherits all of its logic from PlantGroup_Dll.
 */
using UnityEngine;

namespace mono.scene
{
    public sealed class PlantGroup : game.mono.plant.PlantGroup_Dll
    {
    }
}
