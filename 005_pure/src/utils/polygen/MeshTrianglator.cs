/*
 * Triangulates a simple 2D polygon by ear clipping. Its points come from Vector2s or from
 * VectorMath.ToVec2 applied to Vector3s or Vertex positions. Triangulate records the bounding rect
 * and orders the vertices counter-clockwise by signed area. It then repeatedly takes three
 * consecutive vertices that form a convex ear with no other remaining vertex inside, emits them
 * and drops the middle one. Caculate and the array overload run the same pass on a pooled list and
 * repackage the resulting indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pure.utils.mathTools;
using pure.utils.memory;
using UnityEngine;

namespace pure.utils.polygen
{
    /// <summary>
    /// 三角剖析法
    /// </summary>
    public class MeshTrianglator
    {
        /// <summary>
        /// Kept in input order; every emitted index refers to a position in this list.
        /// </summary>
        private List<Vector2> _points;

        /// <summary>
        /// Recomputed at the start of each Triangulate call, including when there are too few
        /// points to triangulate.
        /// </summary>
        public Rect bounds { get; private set; }

        public MeshTrianglator(IEnumerable<Vector2> points)
        {
            _points = new List<Vector2>(points);
        }

        public MeshTrianglator(IList<Vector3> vs)
        {
            _points = new List<Vector2>(vs.Count);
            for (int i = 0; i < vs.Count; i++)
            {
                _points.Add(VectorMath.ToVec2(vs[i]));
            }
        }

        public MeshTrianglator(IList<Vertex> vs)
        {
            _points = new List<Vector2>(vs.Count);
            for (int i = 0; i < vs.Count; i++)
            {
                _points.Add(VectorMath.ToVec2(vs[i].ToVec()));
            }
        }

        public Triangle[] Caculate()
        {
            using (RecycleListVO<int> vo = new RecycleListVO<int>())
            {
                var indices = vo.list;
                Triangulate(indices);
                // Every three consecutive indices form one triangle.
                Triangle[] tris = new Triangle[indices.Count / 3];
                for (int i = 0; i < tris.Length; i++)
                {
                    var tri = new Triangle()
                    {
                        a = indices[i * 3],
                        b = indices[i * 3 + 1],
                        c = indices[i * 3 + 2],
                    };
                    tris[i] = tri;
                }

                // The pooled list is handed back on dispose, so only the copies placed in tris
                // outlive this call.
                return tris;
            }
        }

        public int[] Triangulate()
        {
            using (RecycleListVO<int> vo = new RecycleListVO<int>())
            {
                var indices = vo.list;
                Triangulate(indices);
                return indices.ToArray();
            }
        }

        /// <summary>
        /// Clears and refills indices with original point positions, three per triangle.
        /// </summary>
        public void Triangulate(List<int> indices)
        {
            bounds = RectMath2F.CaculateBoundary(_points);

            indices.Clear();

            int n = _points.Count;


            if (n < 3)
            {
                return;
            }

            // V maps positions in the shrinking polygon to original point indices; a zero or
            // negative area builds it in reverse, so the walk always runs counter-clockwise.
            int[] V = new int[n];

            /* we want a counter-clockwise polygon in V */

            if (0.0f < Area())
            {
                for (int i = 0; i < n; i++)
                {
                    V[i] = i;
                }
            }
            else
            {
                for (int i = 0; i < n; i++)
                {
                    V[i] = (n - 1) - i;
                }
            }

            int nv = n;

            /*  remove nv-2 Vertices, creating 1 triangle every time */
            int count = 2 * nv; /* error detection */
            // s counts the ears clipped; the loop gives up after 10000 of them.
            int s = 0;
            int v = nv - 1;
            // count drops on each failed ear test and resets to 2 * nv after each clip. After 2 *
            // nv failures in a row the method returns the triangles found so far, without the
            // final reversal.
            while (nv > 2)
            {
                /* if we loop, it is probably a non-simple polygon */
                if ((count--) <= 0)
                {
                    /* Triangulate: ERROR - probable bad polygon! */
                    return;
                }

                /* three consecutive vertices in current polygon, <u,v,w> */
                int u = v;
                // u, v and w wrap around the current nv vertices; with nv = 5 and v = 4 the triple
                // becomes u=4, v=0, w=1.
                if (nv <= u)
                {
                    u = 0; /* previous */
                }

                v = u + 1;
                if (nv <= v)
                {
                    v = 0; /* new v    */
                }

                int w = v + 1;
                if (nv <= w)
                {
                    w = 0; /* next     */
                }

                if (Snip(u, v, w, nv, V))
                {
                    int a, b, c, p, t;

                    /* true names of the vertices */
                    a = V[u];
                    b = V[v];
                    c = V[w];

                    indices.Add(a);
                    indices.Add(b);
                    indices.Add(c);

                    s++;

                    /* remove v from remaining polygon */
                    for (t = v, p = v + 1; p < nv; t++, p++)
                    {
                        // Shifts later entries left by one, overwriting v, so the remaining
                        // polygon stays contiguous in V[0..nv-1].
                        V[t] = V[p];
                    }

                    nv--;

                    /* resest error detection counter */
                    count = 2 * nv;
                }

                if (s > 10000)
                {
                    break;
                }
            }

            // Reversing the whole list reverses both the order of the triangles and the vertex
            // order inside each one, so every triangle ends up wound c,b,a.
            indices.Reverse();
            /* valid triangulation */
        }


        /// <summary>
        /// Shoelace formula: positive for counter-clockwise points with y up. The unit square
        /// (0,0),(1,0),(1,1),(0,1) sums to 2, so it returns 1.
        /// </summary>
        private float Area()
        {
            int n = _points.Count;
            float A = 0.0f;
            for (int p = n - 1, q = 0; q < n; p = q++)
            {
                Vector2 pval = _points[p];
                Vector2 qval = _points[q];
                A += pval.x * qval.y - qval.x * pval.y;
            }

            return (A * 0.5f);
        }


        private bool Snip(int u, int v, int w, int n, int[] V)
        {
            int p;

            Vector2 A = _points[V[u]];
            Vector2 B = _points[V[v]];
            Vector2 C = _points[V[w]];

            // The cross product of AB and AC must exceed Epsilon, so collinear or reflex corners
            // are never clipped.
            if (Mathf.Epsilon > ((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x)))
            {
                return false;
            }

            // Any other remaining vertex inside or on the candidate triangle rejects it.
            for (p = 0; p < n; p++)
            {
                if ((p == u) || (p == v) || (p == w))
                {
                    continue;
                }

                var P = _points[V[p]];
                if (inside_triangle(A, B, C, P))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// P counts as inside when it lies left of or on each edge of the counter-clockwise
        /// triangle ABC, so boundary points count too.
        /// </summary>
        private static bool inside_triangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
        {
            var ax = C.x - B.x;
            var ay = C.y - B.y;
            var bx = A.x - C.x;
            var by = A.y - C.y;
            var cx = B.x - A.x;
            var cy = B.y - A.y;
            var apx = P.x - A.x;
            var apy = P.y - A.y;
            var bpx = P.x - B.x;
            var bpy = P.y - B.y;
            var cpx = P.x - C.x;
            var cpy = P.y - C.y;

            var aCROSSbp = ax * bpy - ay * bpx;
            var cCROSSap = cx * apy - cy * apx;
            var bCROSScp = bx * cpy - by * cpx;

            return ((aCROSSbp >= 0.0f) &&
                    (bCROSScp >= 0.0f) &&
                    (cCROSSap >= 0.0f));
        }
    }
}
