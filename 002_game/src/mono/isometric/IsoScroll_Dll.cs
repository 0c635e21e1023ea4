/*
 * Renders a rectangle of size pixels filled with a scrolling, wrapping texture, as one mesh of
 * four quads in the local XZ plane. Initialize scales the object by the parent canvas's pixels per
 * unit and builds the mesh and a material copy holding the first listed texture. Each Tick adds
 * speed to the offset and rebuilds geometry only when the offset changed. Initialize must run
 * before Tick, because make_mesh writes into the mesh that build_mesh creates.
 */
using System.Collections.Generic;
using pure.assetdb;
using pure.utils.material;
using UnityEngine;

namespace game.mono.isometric
{
    public abstract class IsoScroll_Dll : IsoGraphics
    {
        public Vector2 speed = Vector2.zero;
        public Vector2 size = new Vector2(100f, 100f);
        public Vector2 startOffset = Vector2.zero;

        private List<Vector3> _vertics = new List<Vector3>();
        private List<Vector2> _uvs = new List<Vector2>();
        private List<int> _indics = new List<int>();

        private MeshFilter _filter;
        private MeshRenderer _renderer;
        private Material _material;
        private Mesh _mesh;
        private IsoCanvas_Dll _canvas;
        private Asset_Texture _asset;
        private Texture2D _texture;

        /// <summary>
        /// Accumulated scroll in texture pixels; speed is added once per Tick and is not scaled by
        /// time.
        /// </summary>
        public Vector2 posOffset;
        /// <summary>
        /// Offset used for the last mesh build; update_uvs compares against it to skip ticks where
        /// nothing moved.
        /// </summary>
        private Vector2 _uvpos;

        protected void OnEnable()
        {
        }

        protected void Awake()
        {
            _filter = base.GetComponent<MeshFilter>();
            _renderer = base.GetComponent<MeshRenderer>();
        }

        private void rebuild()
        {
            if (!_canvas)
            {
                _canvas = base.GetComponentInParent<IsoCanvas_Dll>();
            }

            if (_canvas)
            {
                // Maps pixels to units on X and Z; at 100 pixels per unit, a size of 100 becomes
                // one unit, while Y stays 1.
                Vector3 scale = Vector3.one / _canvas.pixelPerUnits;
                scale.y = 1f;
                base.transform.localScale = scale;
            }
        }

        private void build_mesh()
        {
            if (!_mesh)
            {
                _mesh = new Mesh();
            }

            make_mesh();
            if (!_filter)
            {
                _filter = base.GetComponent<MeshFilter>();
            }

            if (_filter) _filter.mesh = _mesh;
        }

        private void build_material()
        {
            if (!_material)
            {
                // The base material is copied only once; later calls just reset the shader and run
                // the setup on the same copy.
                _material = new Material(material);
            }

            Shader shader = SelectShader();
            _material.shader = shader;
            SetupMaterial(_material);

            if (texture && texture.textures != null && texture.textures.Length > 0)
            {
                load_texture(texture.textures[0]);
            }

            _material.SetTexture(ShaderProperty.MainTex, _texture);
            if (!_renderer) _renderer = base.GetComponent<MeshRenderer>();
            if (_renderer) _renderer.material = _material;
        }

        private void load_texture(string url)
        {
            // Only the first call reads from the asset database; later calls keep the texture
            // already held.
            if (_texture) return;

            read_assetbundle(url);
        }

        private void read_assetbundle(string url)
        {
            // The asset handle is kept so that OnDestroy can release it.
            _asset = AssetDB.instance.SelectOne<Asset_Texture>(AssetType.Texture, url);
            _texture = _asset.Read() as Texture2D;
        }

        internal protected override void Initialize(Rect area)
        {
            rebuild();
            build_mesh();
            build_material();
        }

        internal protected override void Tick(Rect area)
        {
            update_uvs();
        }

        private void update_uvs()
        {
            posOffset += speed;
            Vector2 uvpos = startOffset + posOffset;
            if (uvpos == _uvpos) return;
            _uvpos = uvpos;
            make_mesh();
        }

        /// <summary>
        /// u and v are the fractions of the texture the rectangle spans, and the offset wraps
        /// inside that span. For a 200-pixel texture with size.x 100 and an offset of 30, u is 0.5
        /// and uv.x is 0.15. draw_d0 then covers pixels 0 to 70 with U from 0.15 to 0.5, and
        /// draw_d1 covers 70 to 100 with U from 0 to 0.15.
        /// </summary>
        private void make_mesh()
        {
            float u = this.size.x / this.texture.width;
            float v = this.size.y / this.texture.height;

            Vector4 uv = new Vector4();
            uv.x = Mathf.Repeat(_uvpos.x / this.texture.width, u);
            uv.y = Mathf.Repeat(_uvpos.y / this.texture.height, v);
            if (uv.x < 0f)
            {
                uv.x += u;
            }
            if (uv.y < 0.0)
            {
                uv.y += v;
            }

            // z and w hold the unclamped far edges; each draw_ method clamps them or swaps them
            // around for its own quad.
            uv.z = uv.x + u;
            uv.w = uv.y + v;

            _vertics.Clear();
            _uvs.Clear();
            _indics.Clear();

            draw_d0(uv);
            draw_d1(uv);
            draw_d2(uv);
            draw_d3(uv);

            _mesh.Clear(false);
            _mesh.SetVertices(_vertics);
            _mesh.SetUVs(0, _uvs);
            _mesh.SetIndices(_indics, MeshTopology.Triangles, 0, true, 0);
            _mesh.RecalculateNormals();
        }

        /// <summary>
        /// vert holds minimum X, minimum Z, maximum X and maximum Z. The four corners get matching
        /// UVs and form two triangles that share the first and third corners.
        /// </summary>
        private void add_quad(Vector4 vert, Vector4 uv)
        {
            int cnt = _vertics.Count;
            _vertics.Add(new Vector3(vert.x, 0f, vert.y));
            _vertics.Add(new Vector3(vert.z, 0f, vert.y));
            _vertics.Add(new Vector3(vert.z, 0f, vert.w));
            _vertics.Add(new Vector3(vert.x, 0f, vert.w));

            _uvs.Add(new Vector2(uv.x, uv.y));
            _uvs.Add(new Vector2(uv.z, uv.y));
            _uvs.Add(new Vector2(uv.z, uv.w));
            _uvs.Add(new Vector2(uv.x, uv.w));

            _indics.Add(cnt);
            _indics.Add(cnt + 2);
            _indics.Add(cnt + 1);
            _indics.Add(cnt);
            _indics.Add(cnt + 3);
            _indics.Add(cnt + 2);
        }

        /// <summary>
        /// Main quad, anchored at the origin and running from the wrapped offset to the end of the
        /// span on both axes.
        /// </summary>
        private void draw_d0(Vector4 uv)
        {
            float u = this.size.x / this.texture.width;
            float v = this.size.y / this.texture.height;
            if (uv.z > u)
            {
                uv.z = u;
            }
            if (uv.w > v)
            {
                uv.w = v;
            }

            Vector4 vert = new Vector4()
            {
                x = 0f,
                y = 0f,
                z = (uv.z - uv.x) * this.texture.width,
                w = (uv.w - uv.y) * this.texture.height,
            };

            add_quad(vert, uv);
        }

        /// <summary>
        /// Quad on the far X side that fills the strip left after wrapping, sampling U from 0 to
        /// the offset; when the offset is 0 it has zero width.
        /// </summary>
        private void draw_d1(Vector4 uv)
        {
            float v = this.size.y / this.texture.height;
            if (uv.w > v)
            {
                uv.w = v;
            }

            Vector4 vert = new Vector4()
            {
                x = this.size.x - uv.x * this.texture.width,
                y = 0,
                z = this.size.x,
                w = (uv.w - uv.y) * this.texture.height
            };

            uv.z = uv.x;
            uv.x = 0f;

            add_quad(vert, uv);
        }

        /// <summary>
        /// Same as draw_d1, but for the far Z side, sampling V from 0 to the offset.
        /// </summary>
        private void draw_d2(Vector4 uv)
        {
            float u = this.size.x / this.texture.width;
            if (uv.z > u)
            {
                uv.z = u;
            }

            Vector4 vert = new Vector4()
            {
                x = 0f,
                y = this.size.y - uv.y * this.texture.height,
                z = (uv.z - uv.x) * this.texture.width,
                w = this.size.y,
            };

            uv.w = uv.y;
            uv.y = 0f;

            add_quad(vert, uv);
        }

        /// <summary>
        /// Corner quad where both axes wrap; here uv.z - uv.x equals u, so its far edges land on
        /// size.x and size.y.
        /// </summary>
        private void draw_d3(Vector4 uv)
        {
            Vector4 vert = new Vector4()
            {
                x = this.size.x - uv.x * this.texture.width,
                y = this.size.y - uv.y * this.texture.height,
                z = (uv.z - uv.x) * this.texture.width,
                w = (uv.w - uv.y) * this.texture.height,
            };

            uv.z = uv.x;
            uv.x = 0f;
            uv.w = uv.y;
            uv.y = 0f;

            add_quad(vert, uv);
        }

        /// <summary>
        /// Frees the mesh and the material copy made here, and releases the texture asset.
        /// </summary>
        protected void OnDestroy()
        {
            if (_mesh) Object.DestroyImmediate(_mesh);
            if (_material) Object.DestroyImmediate(_material);
            if (_asset != null)
            {
                _asset.DestroyImmediate();
            }
        }
    }
}
