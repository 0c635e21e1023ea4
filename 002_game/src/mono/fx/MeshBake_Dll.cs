/*
 * Keeps a MeshCollider matching an animated model. Every interval frames, LateUpdate bakes the
 * first SkinnedMeshRenderer under the source object into the collider's mesh and copies that
 * renderer's transform onto this object. OnEnable supplies a marked runtime mesh when the collider
 * has none, and applies the configured layer.
 */
using pure.refactor.attributes;
using UnityEngine;

namespace game.mono.fx
{
    [RequireComponent(typeof(MeshCollider))]
    [ExecuteInEditMode]
    public abstract class MeshBake_Dll : MonoBehaviour
    {
        private MeshCollider _collider;
        private int _framecount = 0;
        private Mesh _target;

        [PropertyDescriptor("更新帧"), SerializeField, Range(1, 100)]
        private int _inteval = 10;

        [PropertyDescriptor("渲染模型"), SerializeField]
        private GameObject _source = null;

        [SerializeField]
        private int _layer = 31;

        protected void OnEnable()
        {
            if (!_collider) _collider = GetComponent<MeshCollider>();
            _target = _collider.sharedMesh;
            // A mesh created here carries a marker name, and OnDestroy frees only meshes with that
            // name, so a mesh assigned in the editor is left alone.
            if (!_target)
            {
                _target = new Mesh();
                _target.name = "__RUNTIME_MESH_BAKE__";
                _collider.sharedMesh = _target;
                _target.hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
            }

            gameObject.layer = _layer;
        }

        public int interval
        {
            get { return _inteval; }
            set { _inteval = value; }
        }

        public int layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        protected void LateUpdate()
        {
            if (!_source) return;
            // The counter is tested before it is incremented, so with an interval of 10, baking
            // happens on this component's frames 0, 10, 20 and so on.
            if (_framecount++ % _inteval != 0) return;
            SkinnedMeshRenderer mesh_renderer = _source.GetComponentInChildren<SkinnedMeshRenderer>();
            if (!mesh_renderer) return;
            mesh_renderer.BakeMesh(_target);
            var t = mesh_renderer.transform;
            transform.position = t.position;
            transform.rotation = t.rotation;
            transform.localScale = t.localScale;
        }

        protected void OnDestroy()
        {
            if (!_target || _target.name != "__RUNTIME_MESH_BAKE__") return;
            _collider.sharedMesh = null;
            DestroyImmediate(_target);
        }
    }
}
