using System;
using pure.utils.enumeration;

namespace pure.utils.mathTools
{
    public static class FloatMathExtensions
    {

        public static float Sqr(this float scalar)
        {
            return scalar * scalar;
        }

        public static float Limit(this float a, float min, float max, int decimals)
        {

            // Clamps only when max > min. Otherwise the value is only rounded.
            if (max > min)
            {
                a = Math.Min(max, Math.Max(min, a));
            }

            //四舍五入保留位数
            a = (float)Math.Round(a, decimals);
            return a;
        }

        /// <summary>
        ///     判定a是否在b和c之间
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool Between(this float a, float b, float c)
        {
            // True when a lies between b and c in either order. For example, Between(2, 3, 1) is
            // true through the first clause.
            var v1 = a - b;
            var v2 = a - c;
            return v1 < 0.00000001 && v2 > -0.00000001 || v2 < 0.000001 && v1 > -0.00000001;
        }

        /// <summary>
        /// compare two float.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="Method"></param>
        /// <returns></returns>
        public static bool Compare(this float a, float b, ValueCompareType Method)
        {
            // Widening float to double is exact, so one switch serves both types.
            return ((double)a).Compare((double)b, Method);
        }

        /// <summary>
        /// compare two double.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="methed"></param>
        /// <returns></returns>
        public static bool Compare(this double a, double b, ValueCompareType methed)
        {
            switch (methed)
            {
                case ValueCompareType.Less:          // Less than
                    return a < b;
                case ValueCompareType.LessEqual:     // Less than or equal to
                    return a <= b;
                case ValueCompareType.Equal:        // Equal to
                    // Equals treats two NaN values as equal where == does not, so Equal is true
                    // and NotEqual is false for NaN and NaN.
                    return a.Equals(b);
                case ValueCompareType.GreatEqual:    // Greater than or equal to
                    return a >= b;
                case ValueCompareType.Great:         // Greater than
                    return a > b;
                case ValueCompareType.NotEqual:     // Not equal
                    return !a.Equals(b);
                // Unknown enum values compare as false.
                default:
                    return false;
            }
        }

        /// <summary>
        /// compare two int.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="methed"></param>
        /// <returns></returns>
        public static bool Compare(this int a, int b, ValueCompareType methed)
        {
            switch (methed)
            {
                case ValueCompareType.Less:          // Less than
                    return a < b;
                case ValueCompareType.LessEqual:     // Less than or equal to
                    return a <= b;
                case ValueCompareType.Equal:        // Equal to
                    return a.Equals(b);
                case ValueCompareType.GreatEqual:    // Greater than or equal to
                    return a >= b;
                case ValueCompareType.Great:         // Greater than
                    return a > b;
                case ValueCompareType.NotEqual:     // Not equal
                    return !a.Equals(b);
                default:
                    return false;
            }
        }

        /// <summary>
        /// 下一个2的幂最接近该数的值
        /// </summary>
        public static int GetNextPow(this int val)
        {
            int shiftcount = 0;
            const int max_shift = 13;
            for (; shiftcount < max_shift; shiftcount++)
            {
                int tmpval = 1 << shiftcount;
                if (tmpval >= val)
                {
                    return tmpval;
                }
            }

            return 1 << ++shiftcount;
        }

        /// <summary>
        /// 下一个2的幂最接近该数的值
        /// </summary>
        public static int GetNextPow(this float val)
        {
            // The cast truncates toward zero, so 3.9f becomes 3 and then 4.
            return GetNextPow((int)val);
        }
    }
}
