/*
 * Static 2D polygon helpers that work either on Vertex lists, read in the XZ plane through ToVec2,
 * or on plain Vector2 lists. They offer a triangle membership test, area-weighted random points
 * inside a triangulated shape, an even-odd point-in-polygon test, polygon overlap returning a
 * convex outline of the shared points, outline tracing of opaque texture pixels, and offsetting of
 * closed loops. The random helpers draw from the given System.Random, or from UnityEngine.Random
 * when it is null. Overlap collects edge intersections and contained vertices and then wraps them
 * with CreateConvexOutside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pure.utils.memory;
using pure.utils.mathTools;
using Random = UnityEngine.Random;

namespace pure.utils.polygen
{
    using UnityEngine;

    public class PolygenUtils
    {
        /// <summary>
        /// max_value and min_value bound the three indices so one check covers all of them.
        /// </summary>
        private static int max_value(int a, int b, int c)
        {
            a = a > b ? a : b;
            return a > c ? a : c;
        }

        private static int min_value(int a, int b, int c)
        {
            a = a < b ? a : b;
            return a < c ? a : c;
        }

        /// <summary>
        /// Returns false for a null list or any index outside it; otherwise true only when all
        /// three Sign results agree.
        /// </summary>
        public static bool InsideTriangle(IList<Vertex> contours, Vector2 p, int a, int b, int c)
        {
            if (contours == null)
                return false;
            if (contours.Count <= max_value(a, b, c))
                return false;
            if (min_value(a, b, c) < 0)
                return false;

            var aVec = (Vector2) contours[a].ToVec2();
            var bVec = (Vector2) contours[b].ToVec2();
            var cVec = (Vector2) contours[c].ToVec2();

            int flagAB = VectorMath.Sign(p - aVec, bVec - aVec);
            int flagBC = VectorMath.Sign(p - bVec, cVec - bVec);
            int flagCA = VectorMath.Sign(p - aVec, aVec - cVec);

            return flagAB == flagBC && flagBC == flagCA;
        }

        /// <summary>
        /// Picks a triangle with probability proportional to the length of its edge cross product,
        /// which is twice its area. Returns null for no triangles and the only triangle when there
        /// is one.
        /// </summary>
        private static Triangle random_triangle(IList<Vertex> contours, IList<Triangle> tris, System.Random rand)
        {
            var tc = tris.Count;
            if (tc == 0)
                return null;
            if (tc == 1)
                return tris[0];

            var thresholds = new float[tc];
            var sum = 0f;

            for (int i = 0; i < tc; i++)
            {
                var tri = tris[i];
                var a = contours[tri.a].ToVec();
                var b = contours[tri.b].ToVec();
                var c = contours[tri.c].ToVec();

                var ca = Vector3.Cross(b - a, c - a);
                var mag = ca.magnitude;
                // thresholds becomes a running total, e.g. weights 2, 6 give 2, 8; after dividing by 8
                // the thresholds are 0.25 and 1.
                thresholds[i] = mag + sum;
                sum += mag;
            }

            // pos lies in [0, 1); each threshold is normalized as the loop reaches it, and the
            // first threshold above pos selects that triangle.
            var pos = rand != null ? (float) rand.NextDouble() : Random.value;
            for (int i = 0; i < thresholds.Length; i++)
            {
                thresholds[i] /= sum;
                if (pos < thresholds[i])
                {
                    return tris[i];
                }
            }

            // Reached only if no normalized threshold exceeds pos.
            throw new Exception("Should not happen");
        }


        /// <summary>
        /// Returns Vector2.zero for an empty triangle array. The same seed drives both the triangle
        /// choice and the point inside it.
        /// </summary>
        public static Vector2 RandomPosition2(IList<Vertex> contours, Triangle[] tris, System.Random seed = null)
        {
            if (tris.Length == 0)
                return Vector2.zero;

            var tri = random_triangle(contours, tris, seed);


            return random_vec2(contours, tri.a, tri.b, tri.c, seed);
        }


        private static Vector2 random_vec2(IList<Vertex> contours, int a, int b, int c, System.Random rand)
        {
            var A = (Vector2) contours[a].ToVec2();
            var B = (Vector2) contours[b].ToVec2();
            var C = (Vector2) contours[c].ToVec2();
            var srp = rand != null ? (float) rand.NextDouble() : Random.value;
            var rx = rand != null ? (float) rand.NextDouble() : Random.value;
            // The weights always sum to 1: (1 - s) + s(1 - r) + s·r. Taking the square root of srp
            // spreads points evenly over the area. With srp = 0.25 and rx = 0.5 the point is 0.5A
            // + 0.25B + 0.25C.
            return (1 - Mathf.Sqrt(srp)) * A + Mathf.Sqrt(srp) * (1 - rx) * B + Mathf.Sqrt(srp) * rx * C;
        }

        /// <summary>
        /// The 3D counterpart of RandomPosition2; it returns Vector3.zero for no triangles.
        /// </summary>
        public static Vector3 RandomPosition3(IList<Vertex> contours, Triangle[] tris, System.Random seed = null)
        {
            if (tris.Length == 0)
                return Vector3.zero;

            var tri = random_triangle(contours, tris, seed);


            return random_vec3(contours, tri.a, tri.b, tri.c, seed);
        }

        /// <summary>
        /// Same sampling as random_vec2, applied to full 3D positions, so the result keeps the
        /// triangle's height.
        /// </summary>
        private static Vector3 random_vec3(IList<Vertex> contours, int a, int b, int c, System.Random rand)
        {
            var A = contours[a].ToVec();
            var B = contours[b].ToVec();
            var C = contours[c].ToVec();

            var srp = rand != null ? (float) rand.NextDouble() : Random.value;
            var rx = rand != null ? (float) rand.NextDouble() : Random.value;

            return (1 - Mathf.Sqrt(srp)) * A + Mathf.Sqrt(srp) * (1 - rx) * B + Mathf.Sqrt(srp) * rx * C;
        }


        /// <summary>
        /// Even-odd test that counts edge crossings of a ray going toward +x from p. With the
        /// square (0,0),(2,0),(2,2),(0,2) and p = (1,1), only the edge at x = 2 lies right of p, so
        /// the count is 1 and p is inside.
        /// </summary>
        public static bool Contains(Vector2 p, IList<Vector2> vertices)
        {
            int crossings = 0;
            var count = vertices.Count;

            for (int i = 0; i < count; i++)
            {
                var p1 = vertices[i];
                var p2 = vertices[(i + 1) % count];

                // The half-open y test counts a vertex at exactly p.y once, and it skips
                // horizontal edges, so p2.y - p1.y is never zero below.
                if ((p1.y <= p.y && p2.y > p.y) || (p1.y > p.y && p2.y <= p.y))
                {
                    var t = (p.y - p1.y) / (p2.y - p1.y);
                    if (p.x < p1.x + t * (p2.x - p1.x))
                    {
                        crossings++;
                    }
                }
            }

            return (crossings & 1) == 1;
        }


        /// <summary>
        /// Discards the collected intersection points and returns only the yes/no answer.
        /// </summary>
        public static bool Overlap(IList<Vector2> poly1, IList<Vector2> poly2)
        {
            var interPoly = new List<Vector2>();

            return Overlap(poly1, poly2, interPoly);
        }

        public static bool Overlap(IList<Vector2> poly1, IList<Vector2> poly2, out List<Vector2> interPoly)
        {
            interPoly = new List<Vector2>();
            return Overlap(poly1, poly2, interPoly);
        }


        public static bool Overlap(IList<Vector2> poly1, IList<Vector2> poly2, List<Vector2> interPoly)
        {
            // Cleared first so that a reused list never mixes in points from an earlier call.
            interPoly.Clear();
            if (poly1.Count < 3 || poly2.Count < 3)
            {
                return false;
            }

            var rect1 = RectMath2F.CaculateBoundary(poly1);
            var rect2 = RectMath2F.CaculateBoundary(poly2);

            // Bounding rects that do not overlap end the test before any edge work.
            if (!rect1.Overlaps(rect2))
            {
                return false;
            }

            // Every edge of poly1 is tested against every edge of poly2, with the last vertex
            // wrapping to the first, and each crossing point is recorded.
            for (int i = 0; i < poly1.Count; i++)
            {
                var ii = (i + 1) % poly1.Count;

                for (int j = 0; j < poly2.Count; j++)
                {
                    var jj = (j + 1) % poly2.Count;
                    Vector2 temp;
                    if (LineMath2F.SegmentsIntersect(poly1[i], poly1[ii], poly2[j], poly2[jj],out temp))
                    {
                        interPoly.Add(temp);
                    }
                }
            }

            // Vertices lying inside the other polygon belong to the shared region as well.
            for (int i = 0; i < poly1.Count; i++)
            {
                if (Contains(poly1[i], poly2))
                    interPoly.Add(poly1[i]);
            }

            for (int i = 0; i < poly2.Count; i++)
            {
                if (Contains(poly2[i], poly1))
                    interPoly.Add(poly2[i]);
            }

            // No crossings and no contained vertices means the polygons share no points.
            if (interPoly.Count <= 0)
                return false;

            // CreateConvexOutside clears its target, which is interPoly here, and removes points
            // from its input, so a pooled copy of the candidates serves as that input.
            using (RecycleListVO<Vector2> vo = new RecycleListVO<Vector2>())
            {
                var t = vo.list;
                t.AddRange(interPoly);
                CreateConvexOutside(t, interPoly);
            }

            return true;
        }


        /// <summary>
        /// Collects every pixel whose alpha is above 0 as (column, row) coordinates, then traces an
        /// outline around them. The texture must be readable for GetPixel.
        /// </summary>
        public static List<Vector2> GetTextureContours(Texture2D tex)
        {
            var points = new List<Vector2>();
            for (int i = 0; i < tex.width; i++)
            {
                for (int j = 0; j < tex.height; j++)
                {
                    if (tex.GetPixel(i, j).a > 0)
                    {
                        points.Add(new Vector2(i, j));
                    }
                }
            }


            points = CreateConcaveOutside(points);

            return points;
        }


        /// <summary>
        /// 凹包方式
        /// </summary>
        /// <param name="corners"></param>
        /// <returns></returns>
        public static List<Vector2> CreateConcaveOutside(List<Vector2> corners)
        {
            List<Vector2> openList = new List<Vector2>(); //结果列表
            if (corners.Count == 0)
                return openList;
            // OrderBy is stable, so among points sharing the smallest x, the earliest in the list
            // starts the walk.
            Vector2 point = corners.OrderBy(a => a.x).ToList()[0]; //获取起始点

            Vector2 orient = Vector2.zero;
            // The first heading is +y, and Vector3.Angle gives the unsigned angle from it, between
            // 0 and 180.
            Vector2 init = new Vector2(0, 1);
            Vector2 temp = Vector2.zero;

            openList.Add(point);
            corners.Remove(point);
            if (corners.Count == 0)
                return openList;

            do
            {
                var minAngle = 360f;
                var findFlag = false;
                var cal = 0;
                while (!findFlag)
                {
                    cal++;
                    for (int j = 0; j < corners.Count; j++)
                    {
                        Vector2 point2 = corners[j];
                        if (point2 == point)
                            continue;
                        // Only points within squared distance cal are considered, and cal grows by
                        // 1 on each pass; on a pixel grid, direct neighbours at squared distance 1
                        // are found first and diagonals at 2 on the next pass.
                        if (Vector2.SqrMagnitude(point - point2) > cal) continue;
                        temp.x = point2.x - point.x; //计算开始求出的两者之间的坐标方向
                        temp.y = point2.y - point.y;
                        var currentAngle = Vector3.Angle(init, temp); //求出两者之间的角度
                        if (currentAngle < minAngle) //如果这个角度小于上次所求的角度，则替代
                        {
                            minAngle = currentAngle;
                            orient = point2;
                            findFlag = true;
                        }
                    }
                }


                // If the new point continues in exactly the same direction as the last step, the
                // middle point is dropped; after (0,0),(1,0), adding (2,0) removes (1,0).
                if (openList.Count >= 2)
                {
                    init = orient - openList[openList.Count - 2];
                    temp = openList[openList.Count - 1] - openList[openList.Count - 2];
                    if (Vector3.Angle(init, temp).Equals(0))
                    {
                        openList.RemoveAt(openList.Count - 1);
                    }
                }

                openList.Add(orient); //将求出与之匹配的点加入队列
                corners.Remove(orient); //点的待匹配队列移出这个点
                // init becomes the step just taken, overwriting its use in the collinear check, so
                // the next search measures the turn against the direction of travel.
                init.x = orient.x - point.x;
                init.y = orient.y - point.y;
                point = orient;
                orient = Vector2.zero;
            } while (corners.Count > 0);

            return openList;
        }


        /// <summary>
        /// Wraps corners by always taking the point at the smallest angle from the current heading
        /// until the walk returns to the start. It writes into to after clearing it, or into a new
        /// list, and it removes each chosen point from corners.
        /// </summary>
        public static List<Vector2> CreateConvexOutside(List<Vector2> corners, List<Vector2> to = null)
        {
            var openList = to;
            if (openList == null)
                openList = new List<Vector2>();
            else
            {
                openList.Clear();
            }

            // corners must not be empty. The start point stays in corners so it can be picked
            // again to close the loop, which puts it at both ends of the result.
            Vector2 point = corners.OrderBy(a => a.x).ToList()[0]; //获取起始点

            Vector2 orient = Vector2.zero;
            var start = point;
            var init = new Vector2(0, 1);
            var temp = Vector2.zero;
            openList.Add(point);
            do
            {
                float minAngle = 360;
                for (int j = 0; j < corners.Count; j++)
                {
                    Vector2 point2 = corners[j];
                    if (point2 == point)
                        continue;
                    temp.x = point2.x - point.x; //计算开始求出的两者之间的坐标方向
                    temp.y = point2.y - point.y;
                    var currentAngle = Vector3.Angle(init, temp); //求出两者之间的角度
                    if (currentAngle < minAngle) //如果这个角度小于上次所求的角度，则替代
                    {
                        minAngle = currentAngle;
                        orient = point2;
                    }
                }

                if (openList.Count >= 2)
                {
                    init = orient - openList[openList.Count - 2];
                    temp = openList[openList.Count - 1] - openList[openList.Count - 2];
                    if (Vector3.Angle(init, temp).Equals(0))
                    {
                        openList.RemoveAt(openList.Count - 1);
                    }
                }

                openList.Add(orient); //将求出与之匹配的点加入队列
                corners.Remove(orient); //点的待匹配队列移出这个点
                init.x = orient.x - point.x;
                init.y = orient.y - point.y;
                point = orient;
                orient = Vector2.zero; //方向归零
            } while (point != start);

            return openList;
        }

        /// <summary>
        /// Offsets a closed loop in the XZ plane by offset, appending one moved point per input
        /// point to the end of to and keeping each point's y.
        /// </summary>
        public static void Expend(IList<Vector3> pList, List<Vector3> to, float offset)
        {
            using (RecycleListVO<Vector3> vo = new RecycleListVO<Vector3>())
            {
                var ls = vo.list;
                for (int i = 0, c = pList.Count; i < c; i++)
                {
                    // ls[i] is the unit direction of the edge from point i to the next one, with
                    // the last point wrapping to the first.
                    int ii = (i == pList.Count - 1) ? 0 : i + 1;
                    Vector3 p1 = pList[ii] - pList[i];
                    ls.Add(p1.normalized);
                }

                for (int i = 0, c = pList.Count; i < c; i++)
                {
                    // t is the incoming edge and ii the outgoing edge at point i; dir is the
                    // difference between their directions, and vc compares the two.
                    int t = (i == 0) ? c - 1 : i - 1; //t : i-1; i;  i:i,i+1
                    int ii = i;
                    float vc = VectorMath.Cross(VectorMath.ToVec2(ls[t]), VectorMath.ToVec2(ls[ii]));
                    var dir = ls[ii] - ls[t];
                    // A point on a straight run moves along the normal of its edge.
                    if (Mathf.Abs(vc) < 0.00001f && Vector3.Dot(ls[t], ls[ii]) > 0)
                    {
                        dir = new Vector3(-ls[ii].z, 0, ls[ii].x);
                        vc = VectorMath.Cross(VectorMath.ToVec2(ls[ii]), VectorMath.ToVec2(dir));
                    }
                    // Clamping keeps offset / vc finite when the two edges are parallel.
                    if (Mathf.Abs(vc) < 0.00001f)
                        vc = 0.00001f;
                    Vector3 current = pList[i];
                    current.x = pList[i].x + offset / vc * dir.x;
                    current.z = pList[i].z + offset / vc * dir.z;
                    to.Add(current);
                }
            }
        }

        /// <summary>
        /// Converts each Vertex to its full 3D position and runs the Vector3 overload.
        /// </summary>
        public static void Expend(IList<Vertex> pList, List<Vector3> to, float offset)
        {
            using (RecycleListVO<Vector3> vo = new RecycleListVO<Vector3>())
            {
                for (int i = 0; i < pList.Count; i++)
                {
                    vo.list.Add(pList[i].ToVec());
                }

                Expend(vo.list, to, offset);
            }
        }
    }
}
