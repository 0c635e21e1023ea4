/*
 * Owns the cameras that draw PortraitSpace3D instances over a canvas. Init finds the canvas and
 * its camera, records the pixel viewport, and creates an alternative space holding a render camera
 * and an above-UI camera when they're missing. After the camera this component sits on renders,
 * each registered space draws through the render camera, then the above camera renders while the
 * canvas borrows it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mesh = UnityEngine.Mesh;

namespace game.ui
{
    using debug = pure.utils.debug.GlobalLogger;

    public abstract class UISpaceManager_Dll : MonoBehaviour
    {
        public Canvas targetCanvas;

        [SerializeField] private Transform _alternativeSpace;
        [SerializeField] private Camera _canvasCamera;
        [SerializeField] private Camera _renderCamera;
        [SerializeField] private Camera _aboveCamera;

        private List<PortraitSpace3D> _spaceList = new List<PortraitSpace3D>();

        private Vector2 _pixelViewport;

        public Transform world => _alternativeSpace;

        internal void Start()
        {
            // Start and OnEnable both run Init; its existence checks keep repeat calls from
            // creating a second space or camera.
            Init();
        }

        internal void OnEnable()
        {
            Init();
        }

        private void Init()
        {
            if (!targetCanvas)
                targetCanvas = GetComponent<Canvas>();
            if (!targetCanvas)
                debug.Error("no target canvas found");
            _canvasCamera = targetCanvas.worldCamera;

            // Captured once per Init, so a resolution change is picked up only on the next enable.
            _pixelViewport = new Vector2(_canvasCamera.pixelWidth, _canvasCamera.pixelHeight);

            if (!_alternativeSpace)
            {
                _alternativeSpace = new GameObject("Alternative space").transform;
                var go2 = new GameObject("Alternative camera");
                go2.transform.SetParent(_alternativeSpace, true);
                _renderCamera = go2.AddComponent<Camera>();
                // One depth above the canvas camera so it draws after it; it sees only layer 23
                // and clears depth, leaving the UI image underneath.
                _renderCamera.depth = _canvasCamera.depth + 1.0f;
                _renderCamera.cullingMask = 1 << 23;
                _renderCamera.clearFlags = CameraClearFlags.Depth;
            }

            if (!_aboveCamera)
            {
                var go = new GameObject("Above UI Camera");
                _aboveCamera = go.AddComponent<Camera>();
                _aboveCamera.cullingMask = 1 << 24;
                _aboveCamera.clearFlags = CameraClearFlags.Depth;
                go.transform.SetParent(_alternativeSpace, true);
            }
        }

        public void Add(PortraitSpace3D space)
        {
            // Duplicates are ignored, so each space is drawn at most once per pass.
            if (!_spaceList.Contains(space))
            {
                _spaceList.Add(space);
            }
        }

        public void Remove(PortraitSpace3D space)
        {
            if (_spaceList.Contains(space))
            {
                _spaceList.Remove(space);
            }
        }

        protected void OnPreRender()
        {
        }

        protected void OnPostRender()
        {
            for (int i = 0, length = _spaceList.Count; i < length; i++)
            {
                _spaceList[i].DoRender(_renderCamera, _canvasCamera, _pixelViewport);
            }

            if (_spaceList.Count > 0)
            {
                // The canvas points at the above camera only for this manual render and is
                // restored right after.
                targetCanvas.worldCamera = _aboveCamera;
                _aboveCamera.Render();
                targetCanvas.worldCamera = _canvasCamera;
            }
        }
    }
}
