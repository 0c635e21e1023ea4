/*
 * Turns a list of stored vertices into world-space waypoint arrays for path following, either as
 * the raw polyline or as a sampled curve. Either array can be read from the first vertex (head) or
 * from the last. All four variants (line or curve, head or tail) are built on first request and
 * then kept in _lines. Later changes to paths, relative, segment, type or the transform are not
 * picked up once a slot is filled. Curves are sampled from the cached line, so the line for that
 * direction is always built first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using pure.utils.polygen;
using pure.utils.tween;
using pure.database.structure;
using pure.utils.tween.calc;

namespace game.mono.mono
{
    public abstract class PathWayPoint_Dll : MonoBehaviour
    {
        public float         radius = 2;
        public EasePathType  type   = EasePathType.LINE;
        public bool          relative;
        public List<Vertex>  paths      = new List<Vertex>();
        public int           id;
        [Range(10, 300)]
        public int     segment    = 100;
        /// <summary>
        /// Slots 0 and 1 hold the line read from head and from tail, and slots 2 and 3 hold the
        /// curve for each direction. A null slot means that array has not been built yet.
        /// </summary>
        private Vector3[][]  _lines = new Vector3[4][];
        /// <summary>
        /// One interpolator is shared by every instance, so its waypoints and pathType are
        /// overwritten on each curve build.
        /// </summary>
        private static PathInterpolator interpolator = new PathInterpolator();

        /// <summary>
        /// Builds a fresh array from the raw vertices on every call, without the relative transform
        /// and without caching. It is reversed when head is false.
        /// </summary>
        public Vector4[] GetWaypoint4D(bool head)
        {
            Vector4[] points = new Vector4[paths.Count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = (Vector4)paths[i].ToVec();
            }
            if (!head) Array.Reverse(points);
            return points;
        }

        /// <summary>
        /// Reads the last element of the head-ordered cached line, so paths must hold at least one
        /// vertex.
        /// </summary>
        public Vector3 tailPos
        {
            get { return get_line(true)[paths.Count - 1]; }
        }

        public Vector3 headPos
        {
            get { return get_line(true)[0]; }
        }

        public Vector3[] GetWaypoint3D(bool head)
        {
            return GetWaypoint3D(head, type);
        }

        /// <summary>
        /// Type LINE returns the cached polyline. Any other value returns the cached curve for that
        /// direction.
        /// </summary>
        public Vector3[] GetWaypoint3D(bool head, EasePathType t)
        {
            return t == EasePathType.LINE ? get_line(head) : get_curve(head);
        }

        private Vector3[] get_line(bool head)
        {
            int     index = head ? 0 : 1;
            Vector3[] a   = _lines[index];
            if (a == null)
            {
                a             = create_line(head);
                _lines[index] = a;
            }
            return a;
        }

        /// <summary>
        /// When relative is set, each vertex is taken as local to this transform and moved to world
        /// space. Otherwise it is used as a world position.
        /// </summary>
        private Vector3[] create_line(bool head)
        {
            Vector3[] points = new Vector3[paths.Count];
            Matrix4x4 local  = transform.localToWorldMatrix;
            for (int i = 0; i < points.Length; i++)
            {
                Vector3 p = paths[i].ToVec();
                if (relative)
                {
                    p = local.MultiplyPoint(p);
                }
                points[i] = p;
            }
            if (!head) ArrayUtils.Reverse<Vector3>(points);
            return points;
        }

        private Vector3[] get_curve(bool head)
        {
            int     index = head ? 2 : 3;
            Vector3[] a   = _lines[index];
            if (a == null)
            {
                a             = create_curve(head);
                _lines[index] = a;
            }
            return a;
        }

        private Vector3[] create_curve(bool head)
        {
            interpolator.waypoints = get_line(head);
            interpolator.pathType  = type;
            interpolator.waypoints = get_line(head);
            // Samples segment + 1 points evenly over 0..1, so both ends are included. For example,
            // segment 100 gives 101 points at t = 0, 0.01, …, 1.
            Vector3[] points = new Vector3[segment + 1];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = interpolator.Interpolate((float)i / segment);
            }
            return points;
        }
    }
}
