/*
 * Sealed scene component that takes all its behaviour from AreaFootScracth_Dll.
 */
using UnityEngine;

namespace mono.scene
{
    public sealed class AreaFootScracth : game.mono.area.AreaFootScracth_Dll
    {
    }
}
