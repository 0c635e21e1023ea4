/*
 * Before each camera renders this object, writes the object's camera-space position and world
 * lossy scale into the _Position and _Scale properties of its renderer's material.
 */
using UnityEngine;

namespace pure.scene.asset
{
    public abstract class ParticleScalar_Dll : MonoBehaviour
    {
        static readonly int Position = Shader.PropertyToID("_Position");
        static readonly int Scale = Shader.PropertyToID("_Scale");
        
        private Renderer _renderer;

        protected void Awake()
        {
            _renderer = GetComponent<Renderer>();
        }

        protected void OnWillRenderObject()
        {
            if (_renderer)
            {
                // Renderer.material gives this renderer its own material instance, so these values
                // do not reach other objects that share the material.
                var material = _renderer.material;
                if (!material)
                    return;
                var position = Camera.current.worldToCameraMatrix.MultiplyPoint(transform.position);
                var scale = transform.lossyScale;
                material.SetVector(Position, position);
                material.SetVector(Scale, scale);
            }
        }
    }
}
