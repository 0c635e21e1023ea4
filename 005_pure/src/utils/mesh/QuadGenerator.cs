/*
 * @Desc: 用于生成材质方块
 */
using pure.utils.memory;
using UnityEngine;

namespace pure.utils.mesh
{
    /// <summary>
    /// Builds subdivided rectangular grids of vertices, UVs and triangle indices, either into a
    /// Unity Mesh or appended to lists the caller owns.
    /// </summary>
    public static class QuadGenerator
    {
        /// <summary>
        /// 生成分段的平面网格
        /// </summary>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <param name="segX">横向分割数量 </param>
        /// <param name="segY">纵向分割数量</param>
        /// <param name="uvBias">实际使用偏移量</param>
        public static Mesh Generate(float width, float height, int segX, int segY, float uvBias)
        {
            // Wraps the overload that fills an existing mesh, handing it a new Mesh.
            Mesh planeMesh = new Mesh();
            Generate(planeMesh, width, height, segX, segY, uvBias);
            return planeMesh;
        }

        /// <summary>
        /// Appends a seg.x by seg.y grid to the caller's lists. position holds min x,y in x,y and
        /// max x,y in z,w; uv is laid out the same way, and uvbias insets it on every side. The
        /// indices it writes start at this grid's first vertex, not at poses.Count.
        /// </summary>
        public static void Generator(Vector4 position, Vector4 uv, System.Collections.Generic.List<Vector3> poses,
            System.Collections.Generic.List<Vector2> uvs, System.Collections.Generic.List<int> indics, Vector2Int seg,
            float uvbias)
        {
            // Each cell's UV span is the inset UV range split evenly. With uv 0..1, bias 0.1 and 4
            // segments the span is (1 - 0.2) / 4 = 0.2, so the UV x values are 0.1, 0.3, 0.5, 0.7
            // and 0.9.
            float uvWidth = (uv.z - uv.x - uvbias * 2) / seg.x;
            float uvHeight = (uv.w - uv.y - uvbias * 2) / seg.y;

            float segW = (position.z - position.x) / seg.x;
            float segH = (position.w - position.y) / seg.y;


            // Emits (seg.x + 1) * (seg.y + 1) vertices row by row in the XY plane, leaving z at 0;
            // the index math below relies on this row-major order.
            for (int y = 0; y <= seg.y; y++)
            {
                for (int x = 0; x <= seg.x; x++)
                {


                    Vector3 pos = new Vector3()
                    {
                        x = position.x + segW * x,
                        y = position.y + segH * y,
                    };
                    Vector2 uvPos = new Vector2()
                    {
                        x = uv.x + uvbias + uvWidth * x,
                        y = uv.y + uvbias + uvHeight * y
                    };
                    
                    poses.Add(pos);
                    uvs.Add(uvPos);
                }
            }

            int indicCount = seg.x * seg.y * 2 * 3;
            // Indices are appended after whatever the list already holds, so several grids can
            // share one index list.
            int indicStart = indics.Count;

            // Pads the list with zeros so that the loop below can assign each cell's six slots by
            // position.
            for (int i = 0; i < indicCount; i++)
            {
                indics.Add(0);
            }


            for (int y = 0; y < seg.y; y++)
            {
                for (int x = 0; x < seg.x; x++)
                {
                    // a is the cell's lower-left vertex, b the vertex above it, c the one right of
                    // b, and d the one right of a; each cell becomes triangles a,b,c and c,d,a.
                    // With seg.x = 2, cell (0,0) gives a=0, b=3, c=4, d=1.
                    int a = y * (seg.x + 1) + x;
                    int b = (y + 1) * (seg.x + 1) + x;
                    int c = b + 1;
                    int d = a + 1;


                    int i = indicStart + (y * seg.x + x) * 2 * 3;
                    indics[i] = a;
                    indics[i + 1] = b;
                    indics[i + 2] = c;
                    indics[i + 3] = c;
                    indics[i + 4] = d;
                    indics[i + 5] = a;
                }
            }
        }

        /// <summary>
        /// Fills the given mesh with a grid lying in the XZ plane from the origin to (width,
        /// height), with UVs from 0 to 1 inset by uvBias, and returns that same mesh. The pooled
        /// vertex and UV lists are disposed when the using blocks end.
        /// </summary>
        public static Mesh Generate(Mesh mesh, float width, float height, int segX, int segY, float uvBias)
        {
            using (RecycleListVO<Vector3> listPoss = new RecycleListVO<Vector3>())
            using (RecycleListVO<Vector2> listUvs = new RecycleListVO<Vector2>())
            {
                float segW = width / segX;
                float segH = height / segY;

                var vs = listPoss.list;
                var uvs = listUvs.list;
                var uvWidth = (1 - uvBias * 2) / segX;
                var uvHeight = (1 - uvBias * 2) / segY;
                for (int y = 0; y <= segY; y++)
                {
                    for (int x = 0; x <= segX; x++)
                    {
                        Vector3 pos = new Vector3()
                        {
                            x = x * segW,
                            z = y * segH
                        };
                        Vector2 uvPos = new Vector2()
                        {
                            x = uvBias + uvWidth * x,
                            y = uvBias + uvHeight * y
                        };
                        vs.Add(pos);
                        uvs.Add(uvPos);
                    }
                }


                int[] indices = new int[segX * segY * 2 * 3];

                for (int y = 0; y < segY; y++)
                {
                    for (int x = 0; x < segX; x++)
                    {
                        int a = y * (segX + 1) + x;
                        int b = (y + 1) * (segX + 1) + x;
                        int c = b + 1;
                        int d = a + 1;


                        int i = (y * segX + x) * 2 * 3;
                        indices[i] = a;
                        indices[i + 1] = b;
                        indices[i + 2] = c;
                        indices[i + 3] = c;
                        indices[i + 4] = d;
                        indices[i + 5] = a;
                    }
                }

                // Clearing first stops the mesh's old triangles from referring to vertices the
                // new, possibly shorter, vertex list lacks.
                mesh.Clear();
                mesh.SetVertices(vs);
                mesh.SetUVs(0, uvs);
                mesh.SetIndices(indices, MeshTopology.Triangles, 0);
                mesh.RecalculateNormals();
                mesh.RecalculateBounds();
                // Runs after RecalculateNormals, since tangent generation reads the mesh's normals
                // and UVs.
                mesh.RecalculateTangents();

                return mesh;
            }
        }
    }
}
