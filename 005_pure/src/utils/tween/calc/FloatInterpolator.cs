/*
 * Tweens floats with an unclamped linear blend, so time 1.5 from 0 to 10 gives 15.
 * Interpolator.Default hands out the one shared instance.
 */
namespace pure.utils.tween.calc
{
    public class FloatInterpolator : Interpolator<float>
    {
        internal static readonly FloatInterpolator instance = new FloatInterpolator();

        public override float Add(float lhs, float rhs)
        {
            return lhs + rhs;
        }

        public override float Interpolate(float startValue, float endValue, float time)
        {
            return startValue + (endValue - startValue) * time;
        }
    }
}
