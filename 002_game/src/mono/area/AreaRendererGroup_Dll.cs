/*
 * Holds the camera data that child AreaRenderer_Dll components read on enable.
 */
using game.cam;
using UnityEngine;

namespace game.mono.area
{
    public abstract class AreaRendererGroup_Dll : MonoBehaviour
    {
        public IsoCamData_Dll data;
    }
}
