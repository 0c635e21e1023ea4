/*
 * Tweens Vector3 values with componentwise addition and an unclamped linear blend. Unlike
 * PathInterpolator it keeps no state, so one shared instance serves all callers of
 * Interpolator.Default.
 */
using UnityEngine;

namespace pure.utils.tween.calc
{
    public class Vector3Interpolator : Interpolator<Vector3>
    {
        internal static readonly Vector3Interpolator instance = new Vector3Interpolator();

        public override Vector3 Add(Vector3 lhs, Vector3 rhs)
        {
            return lhs + rhs;
        }

        public override Vector3 Interpolate(Vector3 startValue, Vector3 endValue, float time)
        {
            return startValue + (endValue - startValue) * time;
        }
    }
}
