/*
 * Points an area's renderer at a per-object material copy whose shader depends on the main camera.
 * Awake caches components, assigns the stored mesh, remembers the original shared material and
 * starts a coroutine. In play mode the coroutine waits for the main camera. It then picks
 * IsoCullBlock if the camera's IsoRenderQueue_Dll has rawTextureRendering set, and the original
 * shader otherwise. The swap runs again on each quality level change, and the mesh and copy are
 * destroyed with the object.
 */
using UnityEngine;
using System.Collections;
using game.manager;
using game.mono.area;
using game.mono.isometric;
using game.mono.manager;
using pure.utils.debug;

namespace game.mono.isomono
{
    [RequireComponent(typeof(EventArea_Dll), typeof(MeshFilter), typeof(MeshRenderer))]
    public abstract class Culling25D_Dll : MonoBehaviour
    {
        public enum Axis
        {
            Horizontal,
            Vertical,
        }
        public int startIndex = 0;
        public Axis axis = Axis.Vertical;
        public float offY = 4;
        
        [SerializeField] private Mesh _mesh;
        [SerializeField] private Shader _shader;

        private EventArea_Dll _area;
        private MeshFilter _filter;
        private MeshRenderer _renderer;
        private Material _sourceMat;
        private Material _currentMat;
        
        protected void Awake()
        {
            init();
            StartCoroutine(replace_shader());
            // Removing first keeps this instance subscribed only once to the static event.
            SceneManager.onQualityLevelChange -= on_quality_change;
            SceneManager.onQualityLevelChange += on_quality_change;
        }

        void on_quality_change(int lv)
        {
            StartCoroutine(replace_shader());
        }
        
        void init()
        {
            if (!_area) _area = GetComponent<EventArea_Dll>();
            if (!_filter)
            {
                _filter = GetComponent<MeshFilter>();
                _filter.sharedMesh = _mesh;
            }

            if (!_renderer)
            {
                _renderer = GetComponent<MeshRenderer>();
                // The source material is captured before the renderer is given the copy, so later
                // swaps start from the original rather than the copy.
                _sourceMat = _renderer.sharedMaterial;
            }

            if (!_shader)
            {
                _shader = Shader.Find("Pure/Isometric/IsoCullBlock");
            }
        }

        IEnumerator replace_shader()
        {
            if (!Application.isPlaying)
            {
                yield break;
            }
            while (!SceneCenter.mainCamera)
            {
                yield return null;
            }
            var repl= SceneCenter.mainCamera.GetComponent<IsoRenderQueue_Dll>();
            var sh =repl && repl.rawTextureRendering? _shader : _sourceMat.shader;
            if (!_currentMat)
            {
                // The copy is created once and reused on every quality change.
                _currentMat = new Material(_sourceMat) { name = "__CULL_REPLACE_MATERIAL__", hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild };
            }
            _currentMat.shader = sh;
            // Changing the shader can reset the queue, so the source material's queue is applied
            // again.
            _currentMat.renderQueue = _sourceMat.renderQueue;
            _renderer.material = _currentMat;
        }

        protected void OnDestroy()
        {
            SceneManager.onQualityLevelChange -= on_quality_change;
            if (_mesh)
            {
                DestroyImmediate(_mesh);
            }
            if (_currentMat)
            {
                DestroyImmediate(_currentMat);
            }
        }
    }
}
