/*
 * Draws the current frame of a SeqAnimator_Dll on the same GameObject as a generated mesh.
 * OnEnable finds the MeshFilter, MeshRenderer and animator, subscribes to the animator's OnChange
 * and renders the current frame once; each later change goes through update_material and then
 * render. render asks the SeqTextureLoader for the state's texture and, if it is not ready, defers
 * itself through the loader's callback; once the texture is ready it rebuilds the mesh from the
 * frame and pushes the texture, depth offset and, for dynamic assets, blend state into this
 * component's own material. The render-state setters cache what they wrote and skip unchanged
 * values.
 */
using System;
using dl.sequence.asset;
using game.ai.entity;
using pure.refactor.attributes;
using pure.utils.material;
using pure.utils.memory;
using UnityEngine;
using UnityEngine.Rendering;

namespace dl.sequence.scene {

    /// <summary>
    /// 序列帧渲染器
    /// </summary>
    public abstract class SeqMeshRenderer_Dll : MonoBehaviour, IRendererFactory, ICustomizeRender {
        //引用
        [NonSerialized]
        private MeshFilter _filter;
        [NonSerialized]
        private MeshRenderer _render;
        [NonSerialized]
        private Mesh _mesh;

        //材质
        [NonSerialized]
        private Material _material;
        [NonSerialized]
        private Material _source;

        //配置
        public float scale = 0.02f;
        /// <summary>
        /// Per-zorder depth step, used both for the shader's ZOffset property and for the x of the
        /// second UV channel; zorder 2 gives -0.04.
        /// </summary>
        public float zoffset = -0.02f;
        private SeqAnimator_Dll _animator;
        private Color _color = Color.white;
        private bool _visible = true;

        //资源
        private SeqTextureLoader _loader = new SeqTextureLoader();
        /// <summary>
        /// Last texture bound to _material; comparing it with the loader's texture avoids repeated
        /// SetTexture calls.
        /// </summary>
        private Texture _texture;

        //缓存
        private readonly Vector2[] _uvs = new Vector2[4];
        private readonly Vector3[] _vertics = new Vector3[4];
        //渲染状态
        private int _zoffset;
        /// <summary>
        /// These cache the last values written to _material; _zoffset holds a zorder rather than a
        /// distance, and reset_property sets it to int.MinValue so the next set_zoffset always
        /// writes.
        /// </summary>
        private BlendMode _src = BlendMode.DstAlpha;
        private BlendMode _dst = BlendMode.DstAlpha;
        private int _ztest = -1;
        private int _zwrite = -1;
        private float _threshold;
        private bool _cutoff;
        #region 自定义接口

        /// <summary>
        /// 颜色染色
        /// </summary>
        public Color color {
            get => _color;
            // The tint is stored even while no material exists; update_material applies _color to
            // each new material it creates.
            set {
                if (_color == value) {
                    return;
                }

                _color = value;
                if (_material) {
                    _material.SetColor(ShaderProperty.Color, value);
                }
            }
        }
        /// <summary>
        /// 返回使用的材质对象
        /// </summary>
        /// <returns></returns>
        public Material material() {
            return _material;
        }
        #endregion

        private void fetch_component() {
            if (!_filter) {
                _filter = GetComponent<MeshFilter>();
            }

            if (!_render) {
                _render = GetComponent<MeshRenderer>();
            }

            if (!_animator) {
                _animator = GetComponent<SeqAnimator_Dll>();
            }
        }

        /// <summary>
        /// Rebuilds the material only when the asset's source material changes; a null asset or a
        /// null source material keeps the current one.
        /// </summary>
        private void update_material(SeqAsset_Dll asset) {
            if (!asset || !asset.material) {
                return;
            }

            if (asset.material == _source) {
                return;
            }
            _source = asset.material;

            // The previous material is destroyed first, so switching sources leaves one live
            // material per component.
            if (_material) {
                DestroyImmediate(_material);
            }
            _material = pure.utils.memory.RuntimeObject.CreateMaterial(_source);
            _material.name = $"SEQMAT_{_source}_CLONE";
            _material.hideFlags = HideFlags.DontSave;
            _material.SetColor(ShaderProperty.Color, _color);
            _render.sharedMaterial = _material;

            // The new material has fresh property values, so the cache is reset, and the loader
            // and _texture are cleared so set_texture binds the texture again.
            reset_property();
            
            //释放
            _loader.Clear();
            _texture = null;
        }

        /// <summary>
        /// 显示 / 隐藏
        /// </summary>
        public bool visible {
            get => _visible;
            set {
                _visible = value;
                update_render_visible();
            }
        } //visible

        private void update_render_visible() {
            fetch_component();
            if (_render) {
                // The renderer stays disabled while the loader has no texture, even when visible
                // is true.
                _render.enabled = _visible && _loader.texture;
            }
        }

        protected void Awake() {
            //绑定自己（优化，避免重复查找）
            _loader.Set(this);
        }

        protected void OnEnable() {
            //绑定自己（优化，避免重复查找）
            _loader.Set(this);
            _loader.Clear();


            fetch_component();
            reset_property();

            // Removing the handler before adding it keeps a re-enabled component from subscribing
            // twice.
            _animator.OnChange -= on_change;
            _animator.OnChange += on_change;
            update_material(_animator.asset);

            // Draws the animator's current frame right away instead of waiting for the next
            // OnChange.
            var evt = new SeqAnimEvent() {
                asset = _animator.asset,
                state = _animator.state,
                dir = _animator.direction,
                frame = _animator.frame,
            };
            render(ref evt);
        }

        protected void OnDisable() {
            // Dropping loadCallback means a texture that finishes loading later cannot call render
            // on a disabled component.
            _animator.OnChange -= on_change;

            _loader.Clear();
            _loader.loadCallback = null;
        }

        private void ensure_mesh() {
            // The mesh is created once and reused; render clears and refills it rather than
            // allocating a new one.
            if (!_mesh) {
                _mesh = new Mesh() {
                    name = "SEQUENCE_ANIM_RUNTIME_MESH",
                    hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild,
                };
                _mesh.SetVertices(_vertics);
                _mesh.SetUVs(0, _uvs);
                _mesh.SetColors(SeqFrame.Colors);
                _mesh.SetNormals(SeqFrame.Normals);
                _mesh.SetIndices(SeqFrame.Indics, MeshTopology.Triangles, 0);
                _filter.mesh = _mesh;
            }
        }

        private void on_change(ref SeqAnimEvent evt) {
            update_material(evt.asset);
            render(ref evt);
        }

        private void set_texture() {
            if (!_material) {
                return;
            }

            if (!_loader.texture) {
                return;
            }

            // If the renderer's material was replaced elsewhere, it is put back and _texture
            // cleared so the texture is set again on it.
            if (_render.sharedMaterial != _material) {
                _render.sharedMaterial = _material;
                _texture = null;
            }

            if (_loader.texture != _texture) {
                _texture = _loader.texture;
                _material.SetTexture(ShaderProperty.MainTex, _loader.texture);
            }

            update_render_visible();
        }

        private void render(ref SeqAnimEvent evt) {
            if (evt.state == null) {
                return;
            }
            var state = evt.state;
            var direction = evt.dir;
            var frame = evt.frame;

            // An out-of-range direction or frame leaves the last drawn mesh unchanged.
            if (!state.GetFrame(direction, frame, out var sframe)) {
                return;
            }

            ensure_mesh();


            //尝试加载帧对应的贴图
            _loader.SetFile(state.texture);
            var texture = _loader.texture;
            //贴图没有准备好，绑定事件
            if (!texture) {
                // The event is copied into a local because a lambda cannot capture a ref
                // parameter.
                var cbevt = evt;
                // The callback removes itself before rendering, and re-renders only if a texture
                // actually arrived.
                _loader.loadCallback = () => {
                    _loader.loadCallback = null;
                    if (_loader.texture) {
                        render(ref cbevt);
                    }
                };

                return;
            }

            _loader.loadCallback = null;//移除绑定函数, 不然会误加载

            var dir = state.directions[direction];
            // Pooled lists, disposed by the using declarations when render returns; they hold the
            // generator output only until it is copied into the mesh.
            using var list_vertex = RecycleListVO<Vector3>.Create();
            using var list_param_vertics = RecycleListVO<Vector3>.Create();
            using var list_uvs = RecycleListVO<Vector2>.Create();
            using var list_indics = RecycleListVO<int>.Create();
            using var list_colors = RecycleListVO<Color>.Create();
            using var list_normals = RecycleListVO<Vector3>.Create();
            var context = new SeqFrameContext(texture.width, texture.height) {
                flip = dir.flip,
                uvs = list_uvs.list,
                vertics = list_vertex.list,
                indics = list_indics.list,
                colors = list_colors.list,
                scale = scale,
                seg = evt.asset.segment,
            };
            sframe.Generator(ref context);
            _mesh.Clear();
            // Every vertex gets the same second-channel UV: x is this frame's depth offset and y
            // the state's cutout threshold, so zorder 2 with threshold 0.5 gives (-0.04, 0.5).
            var param_vertics = new Vector3() {
                x = zoffset * sframe.zorder,
                y = state.threshold,
            };
            for (var i = 0; i < list_uvs.list.Count; i++) {
                list_param_vertics.list.Add(param_vertics);
            }
            _mesh.SetVertices(context.vertics);
            _mesh.SetUVs(0, context.uvs);
            _mesh.SetUVs(1, list_param_vertics.list);
            _mesh.SetColors(context.colors);
            // The final true makes Unity recalculate the mesh bounds from the new vertices.
            _mesh.SetIndices(context.indics, MeshTopology.Triangles, 0, true);
            for (var i = 0; i < context.vertics.Count; i++) {
                list_normals.list.Add(Vector3.back);
            }
            _mesh.SetNormals(list_normals.list);

            // Material updates need a material, but the mesh is rebuilt even without one.
            if (_material) {
                set_texture();
                set_zoffset(sframe.zorder);
                modify_material(ref evt);
            }
        }

        private void modify_material(ref SeqAnimEvent evt) {
            // Only assets flagged dynamicMaterial have their blend, depth and cutoff state driven
            // from the current SeqState.
            if (!evt.asset.dynamicMaterial) {
                return;
            }
            var state = evt.state;
            // Same two presets as SeqMaterialData.Modify: hard edges cut out at the threshold
            // (anything under 0.1 becomes 0.5) and write depth, while soft edges blend One,
            // OneMinusSrcAlpha and do not write depth.
            if (state.hardEdge) {
                _material.renderQueue = 2501;
                var th = state.threshold;
                if (th < 0.1f) {
                    th = 0.5f;
                }
                set_threshold(th);
                set_cutoff(true);
                set_srcfactor(UnityEngine.Rendering.BlendMode.SrcAlpha);
                set_dstfactor(UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                set_zwrite(1);
                set_ztest((int) UnityEngine.Rendering.CompareFunction.Less);
            } else
            {
                _material.renderQueue = 2502;
                set_cutoff(false);
                set_srcfactor(UnityEngine.Rendering.BlendMode.One);
                set_dstfactor(UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                set_zwrite(0);
                set_ztest((int) UnityEngine.Rendering.CompareFunction.Less);
            }
        }

        private void reset_property() {
            _threshold = 0;
            // The cutoff cache is read from the material itself, so set_cutoff only toggles the
            // keyword when it actually differs.
            _cutoff = _material && _material.IsKeywordEnabled("CUT_OFF");
            _src = BlendMode.OneMinusDstAlpha;
            _dst = BlendMode.DstAlpha;
            _zwrite = -1;
            _zoffset = int.MinValue;
        }

        private void set_zoffset(int v) {
            if (!_material) {
                return;
            }

            if (_zoffset == v) {
                return;
            }
            _zoffset = v;
            _material.SetFloat(ShaderProperty.ZOffset, v * zoffset);
        }

        private void set_threshold(float v) {
            if (!_material) {
                return;
            }

            // Differences of 0.0001 or less are ignored; with the cache reset to 0, a first
            // threshold of 0 is not written.
            if (Mathf.Abs(v - _threshold) <= 0.0001f) {
                return;
            }

            _material.SetFloat(ShaderProperty.CutThreshold, v);
            _threshold = v;
        }

        private void set_cutoff(bool v) {
            if (!_material) {
                return;
            }

            if (_cutoff == v) {
                return;
            }
            _cutoff = v;

            if (v) {
                _material.EnableKeyword("CUT_OFF");
            } else {
                _material.DisableKeyword("CUT_OFF");
            }
        }

        private void set_srcfactor(BlendMode v) {
            if (!_material) {
                return;
            }

            if (_src == v) {
                return;
            }
            _src = v;
            _material.SetInt(ShaderProperty.Source, (int) v);
        }

        private void set_dstfactor(BlendMode v) {
            if (!_material) {
                return;
            }

            if (_dst == v) {
                return;
            }
            _dst = v;
            _material.SetInt(ShaderProperty.Dest, (int) v);
        }

        private void set_ztest(int v) {
            if (!_material) {
                return;
            }

            if (_ztest == v) {
                return;
            }
            _ztest = v;
            _material.SetInt(ShaderProperty.ZTest, v);
        }

        private void set_zwrite(int v) {
            if (!_material) {
                return;
            }

            if (_zwrite == v) {
                return;
            }
            _zwrite = v;
            _material.SetInt(ShaderProperty.ZWrite, v);
        }


        /// <summary>
        /// Destroys the generated mesh and the material this component created; the asset's source
        /// material is only dereferenced.
        /// </summary>
        private void dispose_object() {
            if (_mesh) {
                DestroyImmediate(_mesh);
            }

            if (_material) {
                DestroyImmediate(_material);
            }

            _mesh = null;
            _render = null;
            _source = null;
        }

        protected void OnDestroy() {
            dispose_object();
        }

        /// <summary>
        /// Supplies the entity-side renderer for go, passing clearObjectAsDisposed through
        /// unchanged.
        /// </summary>
        IModelRenderer IRendererFactory.Create(GameObject go, bool clearObjectAsDisposed) {
            return new dl.sequence.entity.SeqEntityRenderer(go, clearObjectAsDisposed);
        }
    } //class
}
