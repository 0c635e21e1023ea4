/*
 * Defines the two operations a tween needs for a value type: adding two values, and blending
 * between two values at a given time. It also maps each built-in type to its shared stateless
 * instance.
 */
using UnityEngine;

namespace pure.utils.tween.calc
{
    public abstract class Interpolator<T>
    {
        public abstract T Add(T lhs, T rhs);

        public abstract T Interpolate(T startValue, T endValue, float time);

        /// <summary>
        /// The shared interpolator of a built-in T (float, int, vectors, Color, Rect), else null.
        /// </summary>
        public static Interpolator<T> Default()
        {
            var type = typeof(T);
            object ip = null;
            if (type == typeof(float)) ip = FloatInterpolator.instance;
            else if (type == typeof(int)) ip = IntInterpolator.instance;
            else if (type == typeof(Vector2)) ip = Vector2Interpolator.instance;
            else if (type == typeof(Vector3)) ip = Vector3Interpolator.instance;
            else if (type == typeof(Vector4)) ip = Vector4Interpolator.instance;
            else if (type == typeof(Color)) ip = ColorInterpolator.instance;
            else if (type == typeof(Rect)) ip = RectInterpolator.instance;
            // Going through object lets the concrete instance be cast to Interpolator<T>. For any
            // other T, null is cast and returned, so callers must supply their own interpolator.
            return (Interpolator<T>) ip;
        }
    }
}
