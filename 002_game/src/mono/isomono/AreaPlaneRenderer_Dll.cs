/*
 * Draws an area as a flat plane using its own material copy. On enable it caches sibling
 * components and assigns the stored mesh. It also clones the serialized material once, with tint,
 * optional UV transform and optional distortion set. Finally it pushes the object's z back
 * according to its height along the parent group's camera direction. rebuild refills the mesh from
 * the event area, and the cloned material is destroyed together with the object.
 */
using game.mono.area;
using UnityEngine;

namespace game.mono.isomono
{
    [RequireComponent(typeof(MeshRenderer), typeof(MeshFilter)), ExecuteInEditMode]
    public abstract class AreaPlaneRenderer_Dll : MonoBehaviour
    {
        [SerializeField]private Material _material=null;
        [SerializeField]private bool _enableTransformUV=false;
        [SerializeField]private Vector2 _offset=Vector2.zero;
        [SerializeField]private Vector2 _scale=Vector2.one;
        [SerializeField,Range(0,360)]private float _rotate=0;
        [SerializeField]private Color _color=Color.white;
        [SerializeField]private Vector2 _pivot=Vector2.one*0.5f;
        [SerializeField]private Vector2 _speed=Vector2.zero;
        [SerializeField] private bool _distort=false;
        [SerializeField] private Texture2D _noiseTex=null;
        [SerializeField] private float _noiseTime=4;
        [SerializeField,Range(0f,1f)] private float _noiseStrength=1f;

        [SerializeField]private MeshFilter _filter;
        [SerializeField]private MeshRenderer _renderer;
        [SerializeField]private EventArea_Dll _eventArea;
        [SerializeField]private Mesh _mesh;

        private Material _runtimeMaterial;
        
        protected void OnEnable()
        {
            if (!_filter) _filter = GetComponent<MeshFilter>();
            if (!_renderer) _renderer = GetComponent<MeshRenderer>();
            if (!_eventArea) _eventArea = GetComponent<EventArea_Dll>();
            _filter.sharedMesh = _mesh;
            update_material();
            update_position();
        }

        void update_material()
        {
            if (!_material) return;
            // Only the first enable clones. Later enables keep the existing copy, so serialized
            // values changed after that are not applied.
            if (_runtimeMaterial) return;
            _runtimeMaterial = new Material(_material) { name = name + "__RUNTIME_PLANE__" };
            _runtimeMaterial.SetColor("_TintColor",_color);
            if (_enableTransformUV) {
                _runtimeMaterial.SetFloat("_Rotate",_rotate);
                // The vectors are packed: _Offset holds offset in xy and scale in zw, and _Pivot
                // holds pivot in xy and scroll speed in zw.
                _runtimeMaterial.SetVector("_Offset",new Vector4(_offset.x,_offset.y,_scale.x,_scale.y));
                _runtimeMaterial.SetVector("_Pivot",new Vector4(_pivot.x,_pivot.y,_speed.x,_speed.y));
                _runtimeMaterial.EnableKeyword("TRANSFER_UV");
            }
            else
            {
                _runtimeMaterial.DisableKeyword("TRANSFER_UV");
            }
            if (_distort)
            {
                _runtimeMaterial.EnableKeyword("PLANE_DISTORT");
                _runtimeMaterial.SetVector("_DistortStrength",new Vector4(_noiseTime,_noiseStrength));
                _runtimeMaterial.SetTexture("_NoiseTex",_noiseTex);
            }
            else
            {
                _runtimeMaterial.DisableKeyword("PLANE_DISTORT");
            }
            // The runtime copy is never saved into scenes or builds.
            _runtimeMaterial.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
            if (_renderer) _renderer.material = _runtimeMaterial;
        }

        void update_position()
        {
            var group = GetComponentInParent<AreaRendererGroup_Dll>();
            if (!group) return;
            Vector3 direction = new Vector3(0, group.data.height, group.data.distance).normalized;
            var pos = transform.position;
            // This gives z = -y * distance / height. Example: height 3 and distance 4 give
            // direction (0, 0.6, 0.8), so y 1.5 becomes z -2.
            pos.z = -pos.y / (direction.y / direction.z);
            transform.position = pos;
        }

        void rebuild()
        {
            if (!_eventArea) return;
            // A mesh is only reused when its name starts with this object's name, as a mesh
            // created here does. Any other mesh is replaced by a fresh one before CreateMesh
            // receives it.
            if (!_mesh || !_mesh.name.StartsWith(name))
            {
                _mesh = new Mesh() { name = name + "__AREA_PLANE_RUNTIME_MESH__" };
            }
            _mesh = _eventArea.CreateMesh(_mesh);
            if (_filter) _filter.sharedMesh = _mesh;
        }

        void destory_material()
        {
            if (_runtimeMaterial)
            {
                // DestroyImmediate also works in edit mode, which this component runs in.
                DestroyImmediate(_runtimeMaterial);
                _runtimeMaterial = null;
            }
        }

        protected void OnDestroy()
        {
            destory_material();
        }

    }
}
