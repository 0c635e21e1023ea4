/*
 * Describes a polygonal area on the ground plane. It is stored as contour vertices, triangles that
 * index into them, and a bounding Rect whose x and y map to world x and z. Callers use it to test
 * whether points or circles lie inside, to check whether it is on screen, to pick random or centre
 * points, and to build meshes for display. InCamera caches its answer per frame, and GetMesh()
 * caches one mesh that OnDisable destroys.
 */
using System;
using UnityEngine;
using game.manager;
using game.physic;
using pure.utils.memory;
using pure.utils.mathTools;
using pure.utils.polygen;

namespace game.mono.area
{
    [DisallowMultipleComponent]
    public abstract class EventArea_Dll : MonoBehaviour
    {
        public int id;
        public Vertex[] contours  = new Vertex[0];
        public Triangle[] triangles = new Triangle[0];
        public Rect bounds = Rect.zero;
        private Mesh _mesh;

        private int _frame;
        private bool _inCam;
        private Vector2[] _vector2S;
        /// <summary>
        /// Computes visibility at most once per frame number; later calls in the same frame return
        /// the stored result.
        /// </summary>
        public bool InCamera()
        {
            var frame = Time.frameCount;
            if (frame != _frame)
            {
                _inCam = detect_camera();
                _frame = frame;
            }
            return _inCam;
        }

        private bool detect_camera()
        {
            Camera cam = SceneCenter.mainCamera;
            if (cam == null) cam = Camera.main;
            if (!cam)
            {
                return false;
            }

            // Projects the four corners of bounds at height 0 into viewport space and tests
            // whether their enclosing rectangle overlaps the 0..1 viewport square, so the bounds,
            // not the polygon itself, decide visibility.
            var verts = VectorMath.verts; 
            verts[0] = cam.WorldToViewportPoint(new Vector3(bounds.x,0, bounds.y));
            verts[1] = cam.WorldToViewportPoint(new Vector3(bounds.x,0, bounds.yMax));
            verts[2] = cam.WorldToViewportPoint(new Vector3(bounds.xMax,0, bounds.yMax));
            verts[3] = cam.WorldToViewportPoint(new Vector3(bounds.xMax,0, bounds.y));
            var l = RectMath2F.CaculateBoundary(verts);
            return l.Overlaps(new Rect(0,0,1, 1));
        }

        public bool InRange(IMovable m)
        {
            return m != null && InRange(m.position);
        }
        
        public bool InRange(Vector3 p)
        {
            //先使用Bound快速筛选，然后使用点在凸包里算法精确判断
            if(! bounds.Contains(p.ToVec2())) return false;
            if (_vector2S == null)
            {
                _vector2S = new Vector2[contours.Length];
                for (int j = 0; j < _vector2S.Length; j++)
                {
                    _vector2S[j] = contours[j].ToVec2();
                }
            }
            // A point counts as inside when it falls in any triangle, with triangle corners given
            // as indices into contours.
            for (int i = 0; i < triangles.Length; i++)
            {
                var t = triangles[i];
                if (PolygenUtils.InsideTriangle(contours, p.ToVec2(), t.a, t.b, t.c))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Inside, or within radius of the outline: the expanded bounds reject far points first,
        /// then each edge is checked by distance.
        /// </summary>
        public bool InRange(Vector3 pos, float radius)
        {
            if (InRange(pos)) return true;
            Rect rect = bounds.Extend(radius,radius);
            Vector2 p = pos.ToVec2();
            if(! rect.Contains(p)) return false;
            int l = contours.Length;
            // i trails j by one, so the first pair is the last and first vertex and the closing
            // edge is included; a square gives pairs (3,0), (0,1), (1,2), (2,3).
            for (int i = l - 1, j = 0; j < l; i = j++) 
            {                
                Vector2 p0  = contours[i].ToVec2();
                Vector2 p1 = contours[j].ToVec2();
                // Strictly less: a point exactly radius away from an edge is outside.
                if (VectorMath.DistanceToSegment(p, p0, p1) < radius)
                    return true;
            }
            return false;
        }

        public Vector3 GetRandomPosition()
        {
            return GetRandomPosition(null);
        }

        public Vector3 GetRandomPosition(System.Random rand)
        {
            return PolygenUtils.RandomPosition3(contours, triangles,rand);
        }

        /// <summary>
        /// Mean of the contour vertices, not the area centroid: corners (0,0,0), (2,0,0), (2,0,2),
        /// (0,0,2) give (1,0,1).
        /// </summary>
        public Vector3 GetCenter()
        {
            Vector3 p = new Vector3();
            for (int i = 0; i < contours.Length; i++)
            {
                var v = contours[i];
                p += v.ToVec();
            }

            p /= contours.Length;
            
            return p;
        }
        
        /// <summary>
        /// The cached mesh belongs to this component and is destroyed in OnDisable, so callers must
        /// not keep it past that.
        /// </summary>
        public Mesh GetMesh()
        {
            if (!_mesh)
            {
                _mesh = CreateMesh();
            }

            return _mesh;
        }

        /// <summary>
        /// Builds a new mesh on every call, with vertices moved by m44 and UVs taken from the
        /// untransformed position.
        /// </summary>
        public Mesh GetMesh(Matrix4x4 m44)
        {
            Mesh mesh = new Mesh(){name = "__EVENT_AREA_RUNTIME_MESH__"};

            Vector3[] vs = new Vector3[contours.Length];
            Vector2[] uv = new Vector2[contours.Length];
            var o = bounds.position;
            var s = bounds.size;
            for (var i = 0; i < vs.Length; i++)
            {
                var v = contours[i].ToVec();
                vs[i] = m44.MultiplyPoint(v);
                // UV maps the bounds onto 0..1 using world x and z: with bounds x 10 and width 4,
                // a vertex at x 12 gets u 0.5.
                var m = new Vector2
                {
                    x = (v.x - o.x)/s.x,
                    y = (v.z - o.y)/s.y,
                };
                uv[i] = m;
            }

            mesh.vertices = vs;
            mesh.uv = uv;
            int[] idx = new int[triangles.Length * 3];
            for (var i = 0; i < triangles.Length; i++)
            {
                idx[3*i] = triangles[i].a;
                idx[3*i+1] = triangles[i].b;
                idx[3*i+2] = triangles[i].c;
            }            
            mesh.SetIndices(idx,MeshTopology.Triangles,0);
            return mesh;
        }

        /// <summary>
        /// Clears and fills the given mesh, or creates a new one; with no contours the mesh is left
        /// empty.
        /// </summary>
        public Mesh CreateMesh(Mesh tofill = null)
        {
            if (tofill == null)
            {
                tofill = new Mesh()
                {
                    name = "__EVENT_AREA_RUNTIME_MESH__"
                };
            }
            else
            {
                tofill.Clear();
            }

            if (contours.Length == 0)
            {
                return tofill;
            }

            Vector3[] vs = new Vector3[contours.Length];
            Vector2[] uv = new Vector2[contours.Length];
            var o = bounds.position;
            var s = bounds.size;
            for (var i = 0; i < vs.Length; i++)
            {
                var v = contours[i].ToVec();
                vs[i] = v;
                var m = new Vector2
                {
                    x = (v.x - o.x)/s.x,
                    y = (v.z - o.y)/s.y,
                };
                uv[i] = m;
            }

            tofill.vertices = vs;
            tofill.uv = uv;
            int[] idx = new int[triangles.Length * 3];
            for (var i = 0; i < triangles.Length; i++)
            {
                idx[3*i] = triangles[i].a;
                idx[3*i+1] = triangles[i].b;
                idx[3*i+2] = triangles[i].c;
            }            
            tofill.SetIndices(idx,MeshTopology.Triangles,0);
            return tofill;
        }

        protected void OnDisable()
        {
            if (_mesh)
            {
                DestroyImmediate(_mesh);
                _mesh = null;
            }
        }

        public Vector3[] ToVector3Ds()
        {
            Vector3[] vector3s = new Vector3[contours.Length];
            for (int i = 0; i < vector3s.Length; i++)
            {
                vector3s[i] = contours[i].ToVec();
            }
            return vector3s;
        }
        /// <summary>
        /// Offsets the outline by width through PolygenUtils and returns the result as a new array.
        /// </summary>
        public Vector3[] Expend(float width)
        {
            using (var r1 = new RecycleListVO<Vector3>())
            using (var r2 = new RecycleListVO<Vector3>())
            {
                var c1 = r1.list;
                var c2 = r2.list;
                for (int i = 0; i < contours.Length; i++)
                {
                    c1.Add(contours[i].ToVec());
                }
                PolygenUtils.Expend(c1, c2, width);
                // ToArray copies the result out before both pooled lists are recycled at the end
                // of the using blocks.
                return c2.ToArray();
            }
        }
    }
}
