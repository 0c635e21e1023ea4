/*
 * Shows an EventArea_Dll's polygon as a mesh on this object. On enable it finds the area and the
 * mesh components, builds the mesh once in this object's local space and assigns it. It then reads
 * the parent AreaRendererGroup_Dll's camera data to set the local z offset from the local height.
 */
using UnityEngine;
using game.cam;
using UnityEngine.Rendering;

namespace game.mono.area
{
    [RequireComponent(typeof(MeshRenderer),typeof(MeshFilter))]
    public abstract class AreaRenderer_Dll : MonoBehaviour
    {
        public EventArea_Dll source;
        
        
        private Mesh _mesh;
        private MeshRenderer _renderer;
        private MeshFilter _filter;

        protected void OnEnable()
        {
            if (!source)
            { 
                source = GetComponent<EventArea_Dll>();
            }
            
            if (!_renderer)
            {
                _renderer = GetComponent<MeshRenderer>();
                _renderer.shadowCastingMode = ShadowCastingMode.Off;
                _renderer.lightProbeUsage   = LightProbeUsage.Off;
                _renderer.receiveShadows    = false;
            }

            if (!_filter)
                _filter = GetComponent<MeshFilter>();

            if (!_mesh)
            {
                _mesh = source.GetMesh(transform.worldToLocalMatrix);
            }

            _filter.mesh = _mesh;
            var renderers = GetComponentInParent<AreaRendererGroup_Dll>();
            var dt = renderers.data;
            var p = transform.localPosition;
            var d = new Vector3(0, dt.height, dt.distance).normalized;
            // d.y/d.z equals height/distance, so z becomes -y·distance/height; for example height
            // 10, distance 20 and y 1 give z -2.
            p.z = -p.y / (d.y/d.z);
            
            transform.localPosition = p;
        }
        
        
    }
}
