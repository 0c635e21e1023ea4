namespace pure.utils.tween.calc
{
    /// <summary>
    /// Add combines two values; Interpolate blends start to end by normalised time.
    /// </summary>
    public abstract class Interpolator<T>
    {
        public abstract T Add(T lhs, T rhs);

        public abstract T Interpolate(T startValue, T endValue, float time);
    }
}
