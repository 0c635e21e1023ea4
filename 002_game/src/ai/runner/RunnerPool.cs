/*
 * Hands out and takes back runners through a static ObjectPool, one per runner type, since each
 * type argument of a generic class gets its own static field.
 */
using pure.ticker;
using pure.utils.memory;

namespace game.ai.runner
{
    public static class RunnerPool<T> where T : IRunner, new()
    {
        private static ObjectPool<T> pool = new ObjectPool<T>();

        public static T Get()
        {
            return pool.Get();
        }

        public static void Release(T val)
        {
            pool.Release(val);
        }
    }
}
