/*
 * Per-type pool for runtime objects. Get marks an instance as pooled and counts its reuses in
 * useInstanceID; Release returns it only if that mark is set and clears the mark. Releasing the
 * same object twice with no Get in between returns it to the pool once.
 */
using System.Threading;
using pure.utils.memory;

namespace pure.stateMachine.machine
{
    public static class RpxPool<T> where T : RpxCore, new()
    {
        private class Counter
        {
            private long _instanceId;

            internal long Increase()
            {
                Interlocked.Increment(ref _instanceId);
                return _instanceId;
            }
        }

        private static Counter counter = new Counter();

        public static T Get()
        {
            var val = pool.Get();
            val.fromPool = true;
            val.useInstanceID++;
            return val;
        }

        /// <summary>
        /// The callback stamps objects with the next value of this type's counter.
        /// </summary>
        private static pure.utils.memory.ObjectPool<T> pool = new pure.utils.memory.ObjectPool<T>(o => { o.instanceID = counter.Increase(); });

        public static void Release(T val)
        {
            if (val.fromPool)
            {
                val.fromPool = false;
                pool.Release(val);
            }
        }
    }
}
