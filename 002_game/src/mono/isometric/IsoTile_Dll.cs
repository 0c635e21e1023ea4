/*
 * Manages one tile of an isometric grid through deferred invalidation. The chained initset_ and
 * Set methods store a value and mark only the aspects that changed, and Draw later applies mesh,
 * position, style and visibility in that order. Create must run first to fetch the renderer and
 * filter, and draw_style and draw_visible do nothing until SetMaterial has given the tile its own
 * material copy. Visibility drives the texture: a visible tile that is not fully transparent loads
 * its texture through a coroutine, and a hidden tile releases it unless a load is still running.
 */
using System.Collections;
using System.Collections.Generic;
using game.mono.mono;
using pure.utils.material;
using pure.utils.task;
using UnityEngine;
using UnityEngine.Rendering;
using pure.assetdb;

namespace game.mono.isometric
{
    public abstract class IsoTile_Dll : InvalidatableMono
    {
        private Texture2D _texture;
        private Vector2 _textureSize;
        private string _textureURL;

        /// <summary>
        /// This and the three fields below are copied to the renderer only when Create first finds
        /// it; later changes are not applied.
        /// </summary>
        internal bool receiveShadow;

        internal LightProbeUsage lightProbe;
        internal ReflectionProbeUsage reflectionProbe;
        internal ShadowCastingMode shadowCast;

        private MeshFilter _filter;
        private MeshRenderer _render;
        private Mesh _mesh;
        private Material _material;
        private bool _visible;
        private Coroutine _loadingProcess;
        /// <summary>
        /// Set by StartRenderNow and cleared only when a load takes the synchronous path; if no
        /// load starts, it stays set for the next load.
        /// </summary>
        private bool _readTextureImmediatorly;
        /// <summary>
        /// Lets load_texture tell whether the coroutine already finished inside StartCoroutine.
        /// </summary>
        private bool _loadingDone;
        private Asset_Texture _asset;
        private bool _rendering;

        public int col { get; private set; }
        public int row { get; private set; }
        public bool fullTransparent { get; private set; }

        /// <summary>
        /// Looks the asset up by URL once and caches the handle for both loading and releasing.
        /// </summary>
        private Asset_Texture find_asset()
        {
            return _asset ?? (_asset = AssetDB.instance.SelectOne<Asset_Texture>(AssetType.Texture, _textureURL));
        }

        /// <summary>
        /// Like the other initset_ methods, this returns the tile for chaining and invalidates only
        /// when the value differs.
        /// </summary>
        internal IsoTile_Dll initset_FullTransparent(bool value)
        {
            if (fullTransparent != value)
            {
                fullTransparent = value;
                Invalidate(InvalidateType.Style);
            }

            return this;
        }

        internal IsoTile_Dll initset_TextureURL(string value)
        {
            if (_textureURL != value)
            {
                _textureURL = value;
                Invalidate(InvalidateType.Style);
            }

            return this;
        }

        internal IsoTile_Dll initset_TextureSize(Vector2 value)
        {
            if (_textureSize != value)
            {
                _textureSize = value;
                Invalidate(InvalidateType.Position);
            }

            return this;
        }

        internal IsoTile_Dll initset_Mesh(Mesh value)
        {
            if (_mesh != value)
            {
                _mesh = value;
                if (_filter) _filter.mesh = _mesh;
                Invalidate(InvalidateType.Mesh);
            }

            return this;
        }

        internal IsoTile_Dll initset_Position(int r, int c)
        {
            if (col != c || row != r)
            {
                col = c;
                row = r;
                Invalidate(InvalidateType.Position);
            }

            return this;
        }

        /// <summary>
        /// Fetches components only on the first call. The filter gets whatever mesh is set at that
        /// moment, and later meshes arrive through initset_Mesh and draw_mesh.
        /// </summary>
        internal IsoTile_Dll Create()
        {
            if (!_render)
            {
                _render = base.GetComponent<MeshRenderer>();
                _render.receiveShadows = receiveShadow;
                _render.shadowCastingMode = shadowCast;
                _render.lightProbeUsage = lightProbe;
                _render.reflectionProbeUsage = reflectionProbe;
            }

            if (!_filter)
            {
                _filter = base.GetComponent<MeshFilter>();
                _filter.mesh = _mesh;
            }

            return this;
        }

        internal Material GetMaterial()
        {
            return _material;
        }

        /// <summary>
        /// Destroys the previous copy, then clones value with a marker name and no-save flags and
        /// gives it the current texture. Each modifier receives the material returned by the one
        /// before it and may replace it, and the final result is stored.
        /// </summary>
        internal IsoTile_Dll SetMaterial(Material value, IList<IIsoLayerMaterialModifier> modifiers)
        {
            destroy_material();
            _material = new Material(value)
            {
                name = "__BLOCK_MATERIAL__",
                hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild
            };

            _material.SetTexture(ShaderProperty.MainTex, _texture);
            if (modifiers != null)
            {
                for (int i = 0; i < modifiers.Count; i++)
                {
                    _material = modifiers[i].ModifyMaterial(this, _material);
                }
            }

            Invalidate(InvalidateType.Style);
            return this;
        }

        /// <summary>
        /// Does nothing before SetMaterial has run.
        /// </summary>
        internal IsoTile_Dll SetColor(Color value)
        {
            if (_material)
            {
                _material.SetColor(ShaderProperty.Color, value);
            }

            return this;
        }

        internal IsoTile_Dll SetVisible(bool value)
        {
            if (_visible != value)
            {
                _visible = value;
                Invalidate(InvalidateType.Visible);
            }

            return this;
        }

        protected override void Draw()
        {
            if (IsInvalidate(InvalidateType.Mesh))
            {
                draw_mesh();
            }

            if (IsInvalidate(InvalidateType.Position))
            {
                update_position();
            }

            if (IsInvalidate(InvalidateType.Style))
            {
                draw_style();
                Invalidate(InvalidateType.Visible, false);
            }

            if (IsInvalidate(InvalidateType.Visible))
            {
                draw_visible();
            }
        }

        /// <summary>
        /// The flag makes a load started by the following DrawNow read the texture synchronously
        /// instead of through the async loader.
        /// </summary>
        internal void StartRenderNow()
        {
            _readTextureImmediatorly = true;
            DrawNow();
        }

        private void draw_mesh()
        {
            if (_filter)
            {
                _filter.sharedMesh = _mesh;
            }
        }

        private void draw_style()
        {
            if (!_material) return;
            if (_render)
            {
                _render.material = _material;
            }
        }

        private void draw_visible()
        {
            if (!_material) return;
            // A fully transparent tile stays disabled even while it is visible.
            bool rendering = _visible && !fullTransparent;
            _rendering = rendering;
            if (_render) _render.enabled = rendering;

            if (rendering)
            {
                load_texture();
            }
            else if (_loadingProcess == null)
            {
                unload_texture();
            }
        }

        private void unload_texture()
        {
            _material.SetTexture(ShaderProperty.MainTex, null);
            _texture = null;

            Asset_Texture asset = find_asset();
            if (asset != null)
            {
                asset.DestroyImmediate();
            }
        }

        private void load_texture()
        {
            if (_texture) return;
            // StartCoroutine runs the iterator up to its first yield. On the synchronous path the
            // coroutine therefore finishes, sets _loadingDone and clears _loadingProcess before
            // this point. The check keeps that finished handle from being stored, which would
            // block every later load.
            if (_loadingProcess == null)
            {
                _loadingDone = false;
                Coroutine process = StartCoroutine(read_assetbundle());
                if (!_loadingDone) _loadingProcess = process;
            }
        }

        /// <summary>
        /// Reads the texture at once, or polls an async load once per frame, then applies the
        /// result to the material. If the tile stopped rendering in the meantime, the asset is
        /// released and null is applied instead. The finally block resets the loading state on both
        /// paths.
        /// </summary>
        private IEnumerator read_assetbundle()
        {
            Asset_Texture asset = find_asset();
            if (_readTextureImmediatorly)
            {
                _texture = asset.Read() as Texture2D;
                _readTextureImmediatorly = false;
            }
            else
            {
                var loader = asset.Load(AssetLife.SceneLife);
                while (!loader.isDone) yield return null;
                _texture = loader.asset as Texture2D;
            }

            try
            {
                if (!_rendering)
                {
                    asset.DestroyImmediate();
                    _texture = null;
                }

                if (_material)
                {
                    _material.SetTexture(ShaderProperty.MainTex, _texture);
                }
            }
            finally
            {
                _loadingDone = true;
                _loadingProcess = null;
            }
        }

        /// <summary>
        /// Places the tile on a grid with the column along X and the row along Z; a 256x256 texture
        /// size at column 2, row 3 gives local position (512, 0, 768).
        /// </summary>
        private void update_position()
        {
            Vector3 position = Vector3.zero;
            position.x = _textureSize.x * col;
            position.z = _textureSize.y * row;
            transform.localPosition = position;
        }

        private void destroy_material()
        {
            if (_material)
            {
                _material.SetTexture(ShaderProperty.MainTex, null);
                _material.SetTexture(ShaderProperty.BumpTex, null);
                DestroyImmediate(_material);
            }
        }

        private void stop_loading()
        {
            if (_loadingProcess != null)
            {
                StopCoroutine(_loadingProcess);
                _loadingProcess = null;
            }
        }

        protected void OnDestroy()
        {
            destroy_material();
            StopAllCoroutines();
        }
    }
}
