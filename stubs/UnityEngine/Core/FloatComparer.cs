// Unity stand-in: UnityEngine.Assertions.Comparers.FloatComparer, float equality within an error margin.
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions.Comparers
{
    public class FloatComparer : IEqualityComparer<float>
    {
        public const float kEpsilon = 1E-05f;
        readonly float m_Error;
        readonly bool m_Relative;

        /// <summary>
        /// Unity also has (bool relative) and (float error) constructors and
        /// s_ComparerWithDefaultTolerance; only these two constructors exist here.
        /// </summary>
        public FloatComparer() : this(kEpsilon, false) { }
        public FloatComparer(float error, bool relative) { m_Error = error; m_Relative = relative; }

        public bool Equals(float a, float b) => m_Relative ? AreEqualRelative(a, b, m_Error) : AreEqual(a, b, m_Error);
        public int GetHashCode(float obj) => base.GetHashCode();

        public static bool AreEqual(float expected, float actual, float error) => Math.Abs(actual - expected) <= error;
        public static bool AreEqualRelative(float expected, float actual, float error)
        {
            if (expected == actual) return true;
            float absExpected = Math.Abs(expected), absActual = Math.Abs(actual);
            float relativeError = Math.Abs((actual - expected) / (absExpected > absActual ? absExpected : absActual));
            return relativeError <= error;
        }
    }
}
