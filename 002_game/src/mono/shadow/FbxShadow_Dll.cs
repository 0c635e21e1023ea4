/*
 * Holds shadow settings for a model: plane or projection mode, a plane prefab and a plane scale.
 */
using game.manager;
using pure.ticker;
using pure.utils.memory;
using UnityEngine;

namespace game.mono.shadow {
    public abstract class FbxShadow_Dll : MonoBehaviour {
        public enum ShaderMode
        {
            Plane,
            Projection
        }
        [SerializeField]
        ShaderMode _shadowMode = ShaderMode.Plane;
        public ShaderMode shaderMode
        {
            get{return _shadowMode;}
            set { _shadowMode = value; }
        }
        public GameObject planePrefab;
        /// <summary>
        /// Not marked SerializeField, so it is not saved with the object; it starts at 1.2 and
        /// changes only through planeScale.
        /// </summary>
        float _planeScale = 1.2f;

        public float planeScale {
            get {
                return _planeScale;
            }
            set { _planeScale = value; }
        }
    }
}
