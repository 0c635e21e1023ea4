namespace pure.utils.memory
{
    /// <summary>
    /// Table sizes for hashing: prime sizes spread keys better.
    /// </summary>
    public static class HashHelpers
    {
        /// <summary>The smallest prime not below min (3 for anything smaller).</summary>
        public static int GetPrime(int min)
        {
            for (int n = System.Math.Max(min, 3) | 1; n < int.MaxValue; n += 2)
            {
                if (is_prime(n))
                    return n;
            }
            return min;
        }

        static bool is_prime(int n)
        {
            for (int d = 3; (long) d * d <= n; d += 2)
            {
                if (n % d == 0)
                    return false;
            }
            return true;
        }
    }
}
