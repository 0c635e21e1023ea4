/*
 * Tweens Vector4 values, all four components at once, with componentwise addition and an unclamped
 * linear blend, so times past 1 overshoot the end value.
 */
using UnityEngine;

namespace pure.utils.tween.calc
{
    public class Vector4Interpolator : Interpolator<Vector4>
    {
        internal static readonly Vector4Interpolator instance = new Vector4Interpolator();

        public override Vector4 Add(Vector4 lhs, Vector4 rhs)
        {
            return lhs + rhs;
        }

        public override Vector4 Interpolate(Vector4 startValue, Vector4 endValue, float time)
        {
            return startValue + (endValue - startValue) * time;
        }
    }
}
