// Unity stand-in: Random, a seeded generator with the engine's ranges (min inclusive; int max exclusive, float max inclusive).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();


        public static float value => (float)s_Rng.NextDouble();
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)s_Rng.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : s_Rng.Next(minInclusive, maxExclusive);
    }
}
