/*
 * Tweens Unity Color values. Add sums the channels, including alpha, and Interpolate uses
 * Color.Lerp, which clamps time to 0..1, so overshooting eases stop at the end colors.
 */
using UnityEngine;

namespace pure.utils.tween.calc
{
    public class ColorInterpolator : Interpolator<Color>
    {
        internal static readonly ColorInterpolator instance = new ColorInterpolator();

        public override Color Add(Color lhs, Color rhs)
        {
            return lhs + rhs;
        }

        public override Color Interpolate(Color startValue, Color endValue, float time)
        {
            return Color.Lerp(startValue, endValue, time);
        }
    }
}
