/*
 * Holds five public tuning floats with defaults, editable in the Inspector, and no methods.
 */
using UnityEngine;

namespace mono.fbx
{
    public class PunchDebugCalculator : MonoBehaviour
    {
        public float weight = 5f;
        public float friction = 20f;
        public float gravity = 9.8f;
        public float powerH = 15f;
        public float powerV = 10f;
    }
}
