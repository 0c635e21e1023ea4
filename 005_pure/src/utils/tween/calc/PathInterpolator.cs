/*
 * Moves a point along a list of waypoints, either as straight segments or as a Catmull-Rom curve
 * through them. Assigning waypoints precomputes each segment's share of the total path length into
 * a weights array. Sampling then walks those shares to map a tween time in 0..1 to a segment and
 * to a local fraction within it. The weights are built from pathType at assignment, so pathType
 * must be set before waypoints.
 */
using System.Collections.Generic;
using UnityEngine;

namespace pure.utils.tween.calc
{
    /// <summary>
    /// 路径插值器，注意忽略了startValue与endValue,一直从waypoints的第一个到最后一个
    /// </summary>
    public class PathInterpolator : Interpolator<Vector3>
    {
        public EasePathType pathType;
        public float totalDistance { get; private set; }

        /// <summary>
        /// Segment index of the most recent sample, updated by each Interpolate call.
        /// </summary>
        public int pathIndex { get; private set; }
        private IList<Vector3> _waypoints;
        /// <summary>
        /// Holds each segment's fraction of totalDistance, summing to 1; the slot after the last
        /// segment is zeroed.
        /// </summary>
        private float[] _weights;

        public IList<Vector3> waypoints
        {
            get => _waypoints;
            set
            {
                if ((_waypoints = value) != null)
                    preset_waypoint();
            }
        }

        public Vector3 start => _waypoints[0];
        public Vector3 destiny => _waypoints[_waypoints.Count - 1];

        public override Vector3 Add(Vector3 lhs, Vector3 rhs)
        {
            // Ignores lhs, so adding a base value to a sampled path position leaves the position
            // unchanged.
            return rhs;
        }

        public override Vector3 Interpolate(Vector3 startValue, Vector3 endValue, float time)
        {
            if (pathType == EasePathType.CATMULLROM)
                return sample_curves(time);

            return sample_lines(time);
        }

        public Vector3 Interpolate(float time)
        {
            return Interpolate(_waypoints[0], _waypoints[_waypoints.Count - 1], time);
        }

        private Vector3 sample_lines(float time)
        {
            calc_path_index(time, out var index, out var ptw);
            pathIndex = index;
            // Example: waypoints at x=0, 3 and 4 give weights 0.75, 0.25 and 0. Time 0.9 lands in
            // segment 1 with ptw 0.75, so t is 0.6 and the result is x=3.6.
            var t = (time - ptw) / _weights[index];
            var max = _waypoints.Count - 1;
            var p0 = _waypoints[Range(index, max)];
            var p1 = _waypoints[Range(index + 1, max)];
            return p0 + (p1 - p0) * t;
        }

        private Vector3 sample_curves(float time)
        {
            calc_path_index(time, out var index, out var ptw);
            pathIndex = index;
            var t = (time - ptw) / _weights[index];
            var max = _waypoints.Count - 1;
            // Clamping the outer control points duplicates the end waypoints, so the first and
            // last segments still begin and end exactly on waypoints.
            var p0 = _waypoints[Range(index - 1, max)];
            var p1 = _waypoints[Range(index, max)];
            var p2 = _waypoints[Range(index + 1, max)];
            var p3 = _waypoints[Range(index + 2, max)];
            return calmullrom(p0, p1, p2, p3, t);
        }

        private void calc_path_index(float time, out int pindex, out float sumWeight)
        {
            // Segments are visited in order while ptw accumulates the weights before them; the
            // first segment whose end lies past time is chosen.
            var index = 0;
            var ptw = 0f;
            for (int i = 0, imax = _weights.Length - 1; i < imax; i++)
            {
                index = i;
                if (time < ptw + _weights[i])
                    break;

                // The last segment's weight is never added, so a time of 1 or more stays on the
                // last segment with ptw as its start, giving a local fraction of 1 or more.
                if (i != imax - 1)
                    ptw += _weights[i];
            }

            pindex = index;
            sumWeight = ptw;
        }

        private void preset_waypoint()
        {
            // Two or fewer points leave no neighbours for a curve, so chord lengths are used.
            if (pathType == EasePathType.LINE || _waypoints.Count <= 2)
            {
                calc_straightline();
                return;
            }

            calc_curvse();
        }

        private float[] get_weights()
        {
            // The array is reused when it already has enough slots, avoiding an allocation on each
            // assignment.
            if (_weights == null || _weights.Length < _waypoints.Count)
                _weights = new float[_waypoints.Count];

            return _weights;
        }

        private void calc_straightline()
        {
            var count = _waypoints.Count;
            _weights = get_weights();
            var depart_dis = 0f;
            for (int i = 0, imax = count - 1; i < imax; ++i)
            {
                _weights[i] = Vector3.Distance(_waypoints[i], _waypoints[i + 1]);
                depart_dis += _weights[i];
            }

            totalDistance = depart_dis;

            // Dividing by the total turns each distance into the segment's fraction of the path
            // length.
            depart_dis = 1f / depart_dis;
            for (int i = 0, imax = count - 1; i < imax; ++i)
                _weights[i] *= depart_dis;

            _weights[count - 1] = 0;
        }

        private void calc_curvse()
        {
            var count = _waypoints.Count;
            _weights = get_weights();
            var totalDis = 0f;
            for (int i = 0, imax = count - 1; i < imax; i++)
            {
                _weights[i] = 0f;
                var p0 = _waypoints[Range(i - 1, imax)];
                var p1 = _waypoints[Range(i, imax)];
                var p2 = _waypoints[Range(i + 1, imax)];
                var p3 = _waypoints[Range(i + 2, imax)];
                // pr starts at the segment's start point, so the first sample adds zero distance.
                var pr = calmullrom(p0, p1, p2, p3, 0);

                // Each segment's arc length is approximated by summing 20 chords between 21 evenly
                // spaced samples of the curve.
                var sample_count = 20f;
                for (var j = 0; j <= sample_count; j++)
                {
                    var pp = calmullrom(p0, p1, p2, p3, j / sample_count);
                    _weights[i] += Vector3.Distance(pp, pr);
                    pr = pp;
                }

                totalDis += _weights[i];
            }

            totalDistance = totalDis;

            totalDis = 1f / totalDis;
            for (int i = 0, imax = count - 1; i < imax; ++i)
                _weights[i] *= totalDis;
            _weights[count - 1] = 0f;
        }

        private static int Range(int t, int max)
        {
            // A max of zero or less means a single-point list, where index 0 is the only valid
            // one.
            if (t < 0 || max <= 0)
                return 0;

            if (t <= max)
                return t;

            return max;
        }

        /// <summary>
        /// The 0.5 factor is the standard uniform Catmull-Rom scaling. At t=0 the result is p1 and
        /// at t=1 it is p2, so each segment runs between its two middle control points.
        /// </summary>
        private static Vector3 calmullrom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t, float alpha = 0.5f)
        {
            return alpha * (2f * p1 +
                            (-p0 + p2) * t +
                            (2f * p0 - 5f * p1 + 4f * p2 - p3) * t * t +
                            (-p0 + 3f * p1 - 3f * p2 + p3) * t * t * t);
        }
    }
}
