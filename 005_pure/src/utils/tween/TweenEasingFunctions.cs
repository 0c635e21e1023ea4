/*
 * Implements the easing curves as static functions of a float, and GetFunction picks one by
 * EaseType for a tween to hold. Most families share one shape. EaseIn is the base curve, and
 * EaseOut mirrors it as 1 - In(1 - t). EaseInOut runs In on the first half and Out on the second,
 * each squeezed into half the output range. The only state is the two constants, and neither
 * changes.
 */
using System;

namespace pure.utils.tween
{
    /// <summary>
    /// The easing curves. Each maps normalised time t (0 at the start, 1 at the end) to progress;
    /// every curve gives 0 at t = 0 and 1 at t = 1. Back and Spring overshoot in between. Curve
    /// has no function here (the tween evaluates its AnimationCurve), so it maps to Linear.
    /// </summary>
    public static class TweenEasingFunctions
    {
        /// <summary>
        /// With 1.70158, BackEaseIn dips to about -0.1 near t = 0.42 before it rises to 1, because
        /// 2.70158t³ - 1.70158t² is negative below t ≈ 0.63. Mirrored in BackEaseOut, the same dip
        /// becomes a peak of about 1.1 near t = 0.58.
        /// </summary>
        private const float BACK = 1.70158f;
        private const float HALF_PI = (float) (Math.PI / 2);

        /// <summary>
        /// An integer cast to EaseType that is outside the listed cases also falls to the default
        /// and gets Linear.
        /// </summary>
        public static TweenEasingCallback GetFunction(EaseType type)
        {
            switch (type)
            {
                case EaseType.Bounce: return Bounce;
                case EaseType.BackEaseIn: return BackEaseIn;
                case EaseType.BackEaseOut: return BackEaseOut;
                case EaseType.BackEaseInOut: return BackEaseInOut;
                case EaseType.CircEaseIn: return CircEaseIn;
                case EaseType.CircEaseOut: return CircEaseOut;
                case EaseType.CircEaseInOut: return CircEaseInOut;
                case EaseType.CubicEaseIn: return CubicEaseIn;
                case EaseType.CubicEaseOut: return CubicEaseOut;
                case EaseType.CubicEaseInOut: return CubicEaseInOut;
                case EaseType.ExpoEaseIn: return ExpoEaseIn;
                case EaseType.ExpoEaseOut: return ExpoEaseOut;
                case EaseType.ExpoEaseInOut: return ExpoEaseInOut;
                case EaseType.QuadEaseIn: return QuadEaseIn;
                case EaseType.QuadEaseOut: return QuadEaseOut;
                case EaseType.QuadEaseInOut: return QuadEaseInOut;
                case EaseType.QuartEaseIn: return QuartEaseIn;
                case EaseType.QuartEaseOut: return QuartEaseOut;
                case EaseType.QuartEaseInOut: return QuartEaseInOut;
                case EaseType.QuintEaseIn: return QuintEaseIn;
                case EaseType.QuintEaseOut: return QuintEaseOut;
                case EaseType.QuintEaseInOut: return QuintEaseInOut;
                case EaseType.SineEaseIn: return SineEaseIn;
                case EaseType.SineEaseOut: return SineEaseOut;
                case EaseType.SineEaseInOut: return SineEaseInOut;
                case EaseType.Spring: return Spring;
                default: return Linear;
            }
        }

        public static float Linear(float t)
        {
            return t;
        }

        /// <summary>
        /// Bounces to rest at the end (ease-out bounce).
        /// </summary>
        public static float Bounce(float t)
        {
            // 7.5625 is 2.75 squared, so this first arc reaches exactly 1 at t = 1/2.75. Each
            // later arc is a parabola centred in its segment. It touches 1 at both edges and dips
            // to 0.75, then 0.9375, then 0.984375 in the middle.
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }

            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }

            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        public static float BackEaseIn(float t)
        {
            return t * t * ((BACK + 1) * t - BACK);
        }

        public static float BackEaseOut(float t)
        {
            return 1 - BackEaseIn(1 - t);
        }

        public static float BackEaseInOut(float t)
        {
            // A larger s, about 2.595, deepens each half's overshoot. At t = 0.5 both branches
            // give 0.5: the first gives 0.5 · 1, and the second, with t shifted to -1, gives 0.5 ·
            // (-1 + 2).
            const float s = BACK * 1.525f;
            t *= 2;
            if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
            t -= 2;
            return 0.5f * (t * t * ((s + 1) * t + s) + 2);
        }

        public static float CircEaseIn(float t)
        {
            return 1 - (float) Math.Sqrt(1 - t * t);
        }

        public static float CircEaseOut(float t)
        {
            return 1 - CircEaseIn(1 - t);
        }

        /// <summary>
        /// The first half applies In to doubled time and halves it. The second half applies Out to
        /// t*2 - 1, halves it and adds 0.5.
        /// </summary>
        public static float CircEaseInOut(float t)
        {
            return t < 0.5f ? CircEaseIn(t * 2) * 0.5f : 0.5f + CircEaseOut(t * 2 - 1) * 0.5f;
        }

        public static float CubicEaseIn(float t)
        {
            return t * t * t;
        }

        public static float CubicEaseOut(float t)
        {
            return 1 - CubicEaseIn(1 - t);
        }

        public static float CubicEaseInOut(float t)
        {
            // At t = 0.25 this gives CubicEaseIn(0.5) · 0.5 = 0.0625. At t = 0.75 it gives 0.5 +
            // CubicEaseOut(0.5) · 0.5 = 0.9375.
            return t < 0.5f ? CubicEaseIn(t * 2) * 0.5f : 0.5f + CubicEaseOut(t * 2 - 1) * 0.5f;
        }

        public static float ExpoEaseIn(float t)
        {
            // Without the t <= 0 case the curve would start at 2^-10 ≈ 0.001 rather than at 0.
            return t <= 0 ? 0 : (float) Math.Pow(2, 10 * (t - 1));
        }

        public static float ExpoEaseOut(float t)
        {
            return 1 - ExpoEaseIn(1 - t);
        }

        public static float ExpoEaseInOut(float t)
        {
            return t < 0.5f ? ExpoEaseIn(t * 2) * 0.5f : 0.5f + ExpoEaseOut(t * 2 - 1) * 0.5f;
        }

        public static float QuadEaseIn(float t)
        {
            return t * t;
        }

        public static float QuadEaseOut(float t)
        {
            return 1 - QuadEaseIn(1 - t);
        }

        public static float QuadEaseInOut(float t)
        {
            return t < 0.5f ? QuadEaseIn(t * 2) * 0.5f : 0.5f + QuadEaseOut(t * 2 - 1) * 0.5f;
        }

        public static float QuartEaseIn(float t)
        {
            return t * t * t * t;
        }

        public static float QuartEaseOut(float t)
        {
            return 1 - QuartEaseIn(1 - t);
        }

        public static float QuartEaseInOut(float t)
        {
            return t < 0.5f ? QuartEaseIn(t * 2) * 0.5f : 0.5f + QuartEaseOut(t * 2 - 1) * 0.5f;
        }

        public static float QuintEaseIn(float t)
        {
            return t * t * t * t * t;
        }

        public static float QuintEaseOut(float t)
        {
            return 1 - QuintEaseIn(1 - t);
        }

        public static float QuintEaseInOut(float t)
        {
            return t < 0.5f ? QuintEaseIn(t * 2) * 0.5f : 0.5f + QuintEaseOut(t * 2 - 1) * 0.5f;
        }

        public static float SineEaseIn(float t)
        {
            return 1 - (float) Math.Cos(t * HALF_PI);
        }

        public static float SineEaseOut(float t)
        {
            return (float) Math.Sin(t * HALF_PI);
        }

        public static float SineEaseInOut(float t)
        {
            // One half cosine spans the whole range instead of two split halves, so t = 0.5 gives
            // 0.5 · (1 - cos(π/2)) = 0.5.
            return 0.5f * (1 - (float) Math.Cos(t * Math.PI));
        }

        /// <summary>
        /// Overshoots and settles with a few damped swings.
        /// </summary>
        public static float Spring(float t)
        {
            // This case also keeps Math.Pow from getting a negative base with exponent 2.2, which
            // gives NaN.
            if (t >= 1) return 1;
            // The sine swings faster as t grows and is damped by (1 - t)^2.2, and the last factor
            // lifts early progress. At t = 0.5 the angle is about 0.805 rad, so the result is
            // (0.721 · 0.218 + 0.5) · 1.6 ≈ 1.05, already past the end value.
            var s = (Math.Sin(t * Math.PI * (0.2 + 2.5 * t * t * t)) * Math.Pow(1 - t, 2.2) + t) * (1 + 1.2 * (1 - t));
            return (float) s;
        }
    }
}
