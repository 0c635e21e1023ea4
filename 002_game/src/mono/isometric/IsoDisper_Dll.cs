/*
 * Rebuilds an isometric layer's mesh as a grid of quads with unshared vertices, and configures the
 * tile materials for the LAYER_DISPER keyword. ModifyMesh splits the layer texture's segW by segH
 * area into cells of about `pixels` size. Each cell gets four vertices, its own UVs in channel 0
 * and a constant per-cell origin in channel 1. ModifyMaterial writes each tile's UV rect plus
 * shared mask, gradient, distance, blend and z-test values. SetRatio and animation push the
 * gradient colour for ratio into every tile material. The layer is looked up lazily on the same
 * object.
 */
using System.Collections.Generic;
using pure.utils.material;
using UnityEngine;
using UnityEngine.Rendering;

namespace game.mono.isometric
{
    public abstract class IsoDisper_Dll : MonoBehaviour,IIsoLayerMeshModifier, IIsoLayerMaterialModifier
    {
        /// <summary>
        /// Insets the grid's UV range to 0.002..0.998 instead of 0..1.
        /// </summary>
        const float UV_BIAS = 0.002f;
        
        public Vector2 pixels = new Vector2(8, 8);
        public Texture2D mask;
        public Texture2D gradient;
        public Vector2 distance = new Vector2(300, 0);
        [Range(0, 1)] public float ratio;
        public BlendMode src = BlendMode.SrcAlpha;
        public BlendMode dst = BlendMode.OneMinusSrcAlpha;
        public CompareFunction ztest = CompareFunction.LessEqual;

        
        List<Vector3> _vertices = new List<Vector3>();
        List<Vector2> _uvs0 = new List<Vector2>();
        List<Vector2> _uvs1 = new List<Vector2>();
        List<int> _indices = new List<int>();
        public Gradient colors = new Gradient();
        IsoLayer_Dll _layer;
        IsoLayer_Dll isolayer
        {
            get
            {
                if (!_layer)
                {
                    _layer = GetComponent<IsoLayer_Dll>();
                }

                return _layer;
            }
        }
        
        public Mesh ModifyMesh(Mesh mesh)
        {
            SegmentSprite_Dll testSpt = isolayer.texture;
            int pw = (int) pixels.x;
            int ph = (int) pixels.y;
            // A zero size would divide by zero in the integer divisions below, so the mesh is
            // returned unchanged.
            if (ph == 0 || pw == 0) return mesh;

            // Integer division drops the remainder, and the cells are then stretched to cover the
            // whole area. Example: width 100 with pixels.x 8 gives 12 cells, each 8.33 wide.
            int segW = testSpt.segW / pw;
            int segH = testSpt.segH / ph;

            // 16000 cells make 64000 vertices, which fits within the 65535 that a mesh's default
            // 16-bit index format can address.
            if (segW * segH > 16000)
            {
                Debug.LogError(string.Format("mesh overside :{0}", segW * segH));
                return mesh;
            }

            _vertices.Clear();
            _uvs0.Clear();
            _uvs1.Clear();
            _indices.Clear();

            Vector4 area = new Vector4(0, 0, testSpt.segW, testSpt.segH);
            Vector4 uvBias = new Vector4(UV_BIAS, UV_BIAS, 1 - UV_BIAS, 1 - UV_BIAS);


            Vector2 size = new Vector2((area.z - area.x) / segW, (area.w - area.y) / segH);
            Vector2 uvSize = new Vector2((uvBias.z - uvBias.x) / segW, (uvBias.w - uvBias.y) / segH);
            // Each column step is one cell's share of a single tile, out of segX tiles across the
            // texture. Example: segW 64 and segX 4 give steps of 1/256.
            Vector2 subSeg = new Vector2(1f / segW / testSpt.segX, 1f / segH / testSpt.segY);

            for (int row = 0; row < segH; row++)
            {
                for (int col = 0; col < segW; col++)
                {
                    Vector2 p1 = new Vector2(area.x + size.x * col, area.y + size.y * row);
                    Vector2 p2 = new Vector2(area.x + size.x * (col + 1), area.y + size.y * (row + 1));
                    Vector2 uv1 = new Vector2(uvBias.x + uvSize.x * col, uvBias.y + uvSize.y * row);
                    Vector2 uv2 = new Vector2(uvBias.x + uvSize.x * (col + 1), uvBias.y + uvSize.y * (row + 1));

                    // Corners go (x0,z0), (x0,z1), (x1,z1), (x1,z0). The triangles 0-1-2 and 2-3-0
                    // therefore wind clockwise seen from +y.
                    _vertices.Add(new Vector3(p1.x, 0, p1.y));
                    _uvs0.Add(new Vector2(uv1.x, uv1.y));

                    _vertices.Add(new Vector3(+p1.x, 0, +p2.y));
                    _uvs0.Add(new Vector2(+uv1.x, +uv2.y));

                    _vertices.Add(new Vector3(+p2.x, 0, +p2.y));
                    _uvs0.Add(new Vector2(+uv2.x, +uv2.y));

                    _vertices.Add(new Vector3(p2.x, 0, p1.y));
                    _uvs0.Add(new Vector2(+uv2.x, +uv1.y));

                    // All four vertices share this value, so the shader gets one constant per
                    // cell.
                    Vector2 uv3 = new Vector2(subSeg.x * col , subSeg.y * row );
                    _uvs1.Add(uv3);
                    _uvs1.Add(uv3);
                    _uvs1.Add(uv3);
                    _uvs1.Add(uv3);

                    // Cells add 4 vertices each in row-major order, so this is the first vertex of
                    // the current cell.
                    var nVert = (row * segW + col) * 4;
                    _indices.Add(nVert);
                    _indices.Add(nVert + 1);
                    _indices.Add(nVert + 2);
                    _indices.Add(nVert + 2);
                    _indices.Add(nVert + 3);
                    _indices.Add(nVert);
                }
            }

            mesh.Clear();
            mesh.SetVertices(_vertices);
            mesh.SetUVs(0, _uvs0);
            mesh.SetUVs(1, _uvs1);
            mesh.SetIndices(_indices.ToArray(), MeshTopology.Triangles, 0);
            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            mesh.RecalculateTangents();

            return mesh;
        }

        void modify_material(Material material)
        {
            material.SetTexture(ShaderProperty.DisperMask, mask);
            material.SetTexture(ShaderProperty.DisperGradient, gradient);
            material.SetVector(ShaderProperty.DisperDistance, distance);
            material.EnableKeyword("LAYER_DISPER");
            material.renderQueue = isolayer.GetRenderQueue().transparent;
            material.SetInt(ShaderProperty.ZTest, (int) ztest);
            material.SetInt(ShaderProperty.Source, (int) src);
            material.SetInt(ShaderProperty.Dest, (int) dst);
        }

        public Material ModifyMaterial(IsoTile_Dll tile, Material material)
        {
            var spt = isolayer.texture;
            var unit = new Vector2(1.0f / spt.segX, 1.0f / spt.segY);
            // Example: segX 4 and col 1 give a rect starting at x 0.25 with width 0.25.
            var uv = new Vector4(tile.col * unit.x, tile.row * unit.y, unit.x, unit.y);
            material.SetVector(ShaderProperty.DisperTile, uv);
            modify_material(material);
            set_ratio(material);
            return material;
        }

        public void SetRatio(float v)
        {
            // Changes of 0.0001 or less are ignored, which avoids rewriting every tile material.
            if (Mathf.Abs(v - ratio) <= 0.0001f) return;
            ratio = v;
            call_update();
        }

        /// <summary>
        /// Animation writes ratio straight into the field and bypasses SetRatio, so the materials
        /// are refreshed here instead.
        /// </summary>
        protected void OnDidApplyAnimationProperties()
        {
            call_update();
        }

        void call_update()
        {
            isolayer.Foreach(iter_tile);
        }

        void iter_tile(IsoTile_Dll tile)
        {
            Material m = tile.GetMaterial();
            if (!m) return;
            set_ratio(m);
        }

        void set_ratio(Material material)
        {
            // The gradient colour at ratio is multiplied by the layer colour before it reaches the
            // shader.
            var color = colors.Evaluate(ratio);
            color *= isolayer.color;
            material.SetColor(ShaderProperty.Color, color);
            material.SetFloat(ShaderProperty.Ratio, ratio);
        }
    }
}
