/*
 * Stores a Renderer and a Transform reference, both hidden from the inspector.
 */
using UnityEngine;

namespace mono.terrain
{
    public class TerrainBillboard : MonoBehaviour
    {
        [HideInInspector]
        public new Renderer render;
        [HideInInspector]
        public Transform matrix;
    }
}
