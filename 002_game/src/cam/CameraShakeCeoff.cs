/*
 * Holds a camera shake offset and size, with no behaviour.
 */
using UnityEngine;

namespace game.cam
{
    public class CameraShakeCeoff
    {
        public Vector3 offset;
        public float size;
    }
}
