/*
 * Lazily creates one ObjectPool of HashSet<T> per element type. Sets are handed out by Get and
 * taken back by Release, which empties each set before pooling it so the next Get starts empty.
 */
using System.Collections.Generic;

namespace pure.utils.memory
{
    public static class HashSetPool<T>
    {
        static ObjectPool<HashSet<T>> m_pool;
        static ObjectPool<HashSet<T>> pool
        {
            get
            {
                return m_pool ?? (m_pool = new ObjectPool<HashSet<T>>(null));
            }
        }

        public static HashSet<T> Get()
        {
            return pool.Get();
        }

        public static void Release(HashSet<T> item)
        {
            item.Clear();
            pool.Release(item);
        }
    }
}
