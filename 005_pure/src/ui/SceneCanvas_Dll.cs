/*
 * Batches the meshes of child SceneGraphic components into one mesh on this object's MeshFilter,
 * drawn with one material created in OnEnable. Graphics register through SceneGraphic.canvas and
 * are wrapped in pooled Element records that watch their transforms. Each Update sets a dirty flag
 * when a registered transform or the canvas transform has moved, or when a graphic called
 * SetMeshDirty. It then rebuilds: each live graphic writes its quads into a shared
 * SceneVertexHelper, which is copied into the mesh. Entries whose graphic is gone are pruned after
 * a rebuild, never during one.
 */
using System;
using System.Collections.Generic;
using pure.refactor.attributes;
using pure.utils.memory;
using UnityEngine;
using Debug = pure.utils.debug.GlobalLogger;

namespace pure.ui {
    [RequireComponent(typeof (MeshRenderer), typeof (MeshFilter))]
    public abstract class SceneCanvas_Dll : MonoBehaviour {
        /// <summary>
        /// Pooled record that pairs a graphic with its cached transform, so the change check can
        /// poll the transform without looking it up each frame.
        /// </summary>
        private class Element {
            Transform _transform;
            SceneGraphic _graphic;

            internal SceneGraphic graphics {
                // Setting null, as the pool release does, also clears the transform, so hasChange
                // then reports false.
                set {
                    _graphic = value;
                    _transform = value ? value.transform : null;
                }
                get { return _graphic; }
            }

            /// <summary>
            /// Reading this consumes Unity's hasChanged flag. It returns true once per change, and
            /// a second read in the same frame gives false.
            /// </summary>
            public bool hasChange {
                get {
                    if (_transform && _transform.hasChanged) {
                        _transform.hasChanged = false;
                        return true;
                    }
                    return false;
                }
            }
        }

        private SceneVertexHelper _helper = new SceneVertexHelper();
        private List<Element> _graphics = new List<Element>();
        [NonSerialized]
        private MeshRenderer _renderer;
        [NonSerialized]
        private MeshFilter _meshFilter;
        [NonSerialized]
        private Material _material;
        [NonSerialized]
        private Mesh _mesh;
        private Transform _transform;
        /// <summary>
        /// _building marks that RebuildRenderData is walking the list. _dirty requests a rebuild on
        /// the next Update.
        /// </summary>
        private bool _building, _dirty;

        protected void OnEnable() {
            _transform = transform;
            if (!_material) {
                // The material is made once and reused across enable cycles. Because it is not an
                // asset, OnDestroy destroys it.
                _material = new Material(Shader.Find("Pure/Hud/Image")) {name = "Scene Canvas Material"};
                _material.SetInt("_Cull",2);
            }
            if (!_renderer) {
                _renderer = GetComponent<MeshRenderer>();
                _renderer.sharedMaterial = _material;
            }
            if (!_meshFilter) {
                _meshFilter = GetComponent<MeshFilter>();
                // The mesh is created only alongside the first filter lookup, so both stay set
                // after the first enable.
                _mesh = new Mesh {name = "Scene Canvas Mesh"};
                _meshFilter.sharedMesh = _mesh;
            }
        }

        /// <summary>
        /// Shared by all canvases. Release clears the graphic, so a pooled Element keeps no
        /// reference to a destroyed object.
        /// </summary>
        static ObjectPool<Element> pool = new ObjectPool<Element>(null, o => {
            o.graphics = null;
        });

        public void SetMeshDirty() {
            _dirty = true;
        }

        /// <summary>
        /// A linear scan ignores duplicates, so a graphic appears at most once. The cost grows with
        /// the number of registered graphics.
        /// </summary>
        public void RegisterGraphics(SceneGraphic graphic) {
            for (int i = 0, iMax = _graphics.Count; i < iMax; i++) {
                if (_graphics[i].graphics == graphic)
                    return;
            }
            Element s = pool.Get();
            s.graphics = graphic;
            _graphics.Add(s);
            _dirty = true;
        }

        public void UnRegisterGraphics(SceneGraphic graphic) {
            for (int i = 0, iMax = _graphics.Count; i < iMax; i++) {
                if (_graphics[i].graphics == graphic) {
                    // The entry is nulled rather than removed, so a rebuild in progress still sees
                    // a stable list. ClearUnused then removes it if no build is running.
                    _graphics[i].graphics = null;
                    break;
                }
            }
            ClearUnused();
            _dirty = true;
        }

        void ClearUnused() {
            if (!_building) //正在生成中，不能对列表进行修改操作
                for (int i = 0, iMax = _graphics.Count; i < iMax; i++) {
                    Element item = _graphics[i];
                    // Unity's bool conversion also treats destroyed graphics as missing, so those
                    // entries are pruned too.
                    if (!item.graphics) {
                        _graphics.RemoveAt(i);
                        pool.Release(item);
                        // Stepping back and shrinking the bound after RemoveAt makes the loop
                        // check the element that shifted into slot i. For [A, null, null, B],
                        // index 1 is removed twice, then B is checked.
                        i--;
                        iMax--;
                    }
                }
        }

        protected void Update() {
            // Graphic movement is polled only when no rebuild is already requested. The loop stops
            // at the first changed entry, so later entries keep their flags for a following frame.
            if (!_dirty) {
                //检测是否有渲染信息发生改变
                for (int i = 0, iMax = _graphics.Count; i < iMax; i++) {
                    if (_graphics[i].hasChange) {
                        _dirty = true;
                        break;
                    }
                }
            }
            // A move of the canvas itself also marks the mesh dirty, and its flag is cleared here.
            if (_transform.hasChanged) {
                _dirty = true;
                _transform.hasChanged = false;
            }
            if (_dirty)
                RebuildRenderData();
        }

        void RebuildRenderData() {
            Texture2D mainTexture = null;
            Texture2D alphaTexture = null;
            _helper.Clear();
            bool needClearUnused = false;
            _building = true;
            // The first live graphic fixes the texture pair, and later graphics with another main
            // texture are skipped. Graphics using textures A, B, A draw only the two A graphics.
            for (int i = 0, iMax = _graphics.Count; i < iMax; i++) {
                SceneGraphic item = _graphics[i].graphics;
                if (!item) {
                    needClearUnused = true;
                    continue;
                }
                if (mainTexture == null) {
                    mainTexture = item.mainTexture;
                    alphaTexture = item.alphaTexture;
                }
                if (mainTexture != item.mainTexture) {
                    continue;
                }
                // An exception in one graphic's PopupMesh is logged and the loop goes on. Anything
                // that graphic already added stays in the helper.
                try {
                    item.PopupMesh(_helper);
                } catch (Exception e) {
                    Debug.Error(e);
                }
            }
            _building = false;
            // AddToMesh replaces the whole mesh, so a rebuild with no live graphics leaves an
            // empty mesh and null textures.
            _helper.AddToMesh(_mesh);
            _material.SetTexture("_MainTex",mainTexture);
            _material.SetTexture("_AlphaTex",alphaTexture);
            // Pruning waits until _building is false, because ClearUnused does nothing while it is
            // set.
            if (needClearUnused)
                ClearUnused();
            _dirty = false;
        }

        protected void OnDisable() {
        }

        /// <summary>
        /// The helper returns its lists to their pools. The runtime-made mesh and material are
        /// destroyed with the component.
        /// </summary>
        protected void OnDestroy() {
            if (_helper != null) {
                _helper.Dispose();
                _helper = null;
            }
            if (_mesh) {
                DestroyImmediate(_mesh);
            }
            if (_material) {
                DestroyImmediate(_material);
            }
        }
    }
}
