/*
 * Tweens Vector2 values with componentwise addition and an unclamped linear blend, so times
 * outside 0..1 extrapolate past the endpoints. Interpolator.Default hands out the single shared
 * instance.
 */
using UnityEngine;

namespace pure.utils.tween.calc
{
    public class Vector2Interpolator : Interpolator<Vector2>
    {
        internal static readonly Vector2Interpolator instance = new Vector2Interpolator();

        public override Vector2 Add(Vector2 lhs, Vector2 rhs)
        {
            return lhs + rhs;
        }

        public override Vector2 Interpolate(Vector2 startValue, Vector2 endValue, float time)
        {
            return startValue + (endValue - startValue) * time;
        }
    }
}
