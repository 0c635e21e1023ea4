/*
 * Tweens integers by blending linearly in float and rounding with Mathf.RoundToInt. For example,
 * from 0 to 10 at time 0.26 the value 2.6 becomes 3.
 */
using UnityEngine;

namespace pure.utils.tween.calc
{
    public class IntInterpolator : Interpolator<int>
    {
        internal static readonly IntInterpolator instance = new IntInterpolator();

        public override int Add(int lhs, int rhs)
        {
            return lhs + rhs;
        }

        public override int Interpolate(int startValue, int endValue, float time)
        {
            return Mathf.RoundToInt(startValue + (endValue - startValue) * time);
        }
    }
}
