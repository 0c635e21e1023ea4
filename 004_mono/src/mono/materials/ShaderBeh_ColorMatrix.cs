/*
 * Pushes a ColorMatrix into the renderer's shared material as _ColorMatrix and _ColorOffset, only
 * when UploadData runs.
 */
using pure.utils.color;
using UnityEngine;

namespace mono.materials
{
    [RequireComponent(typeof(Renderer))]
    public class ShaderBeh_ColorMatrix : MonoBehaviour
    {
        [SerializeField]
        public ColorMatrix colorMatrix;

        private Renderer _renderer;

        public void Start()
        {
            _renderer = GetComponent<Renderer>();
        }

        public void UploadData()
        {
            // The renderer is fetched again here, so UploadData still works when it runs before
            // Start.
            _renderer = gameObject.GetComponent<Renderer>();
            if (_renderer != null && _renderer.sharedMaterial != null)
            {
                // Writing to sharedMaterial changes every renderer that uses this material, not
                // just this one.
                _renderer.sharedMaterial.SetMatrix("_ColorMatrix", colorMatrix.GetMatrix());
                _renderer.sharedMaterial.SetVector("_ColorOffset", colorMatrix.GetOffset());
            }
        }
    }
}
