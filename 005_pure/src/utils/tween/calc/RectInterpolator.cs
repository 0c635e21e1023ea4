/*
 * Tweens Unity Rects by treating position (xMin, yMin) and size (width, height) as four
 * independent floats. Add sums each component, and Interpolate blends each one linearly without
 * clamping. For example, from (0,0,10,10) to (10,0,20,10) at 0.5 gives (5,0,15,10).
 */
using UnityEngine;

namespace pure.utils.tween.calc
{
    public class RectInterpolator : Interpolator<Rect>
    {
        internal static readonly RectInterpolator instance = new RectInterpolator();

        public override Rect Add(Rect lhs, Rect rhs)
        {
            return new Rect(lhs.xMin + rhs.xMin, lhs.yMin + rhs.yMin, lhs.width + rhs.width, lhs.height + rhs.height);
        }

        public override Rect Interpolate(Rect startValue, Rect endValue, float time)
        {
            var x = startValue.xMin + (endValue.xMin - startValue.xMin) * time;
            var y = startValue.yMin + (endValue.yMin - startValue.yMin) * time;
            var w = startValue.width + (endValue.width - startValue.width) * time;
            var h = startValue.height + (endValue.height - startValue.height) * time;
            return new Rect(x, y, w, h);
        }
    }
}
