/*
 * Hands out pooled List<T> instances of a private subclass whose pooling flag marks lists
 * currently lent. Release accepts only lists from this pool that are still lent; it clears and
 * returns them, so foreign lists and second releases are ignored.
 */
using System.Collections.Generic;

namespace pure.utils.memory
{
    public static class ListPool<T>
    {
        private class item : List<T> { internal bool pooling; }

        static ObjectPool<item> m_pool;
        static ObjectPool<item> pool
        {
            get
            {
                return m_pool ?? (m_pool = new ObjectPool<item>(null));
            }
        }

        public static List<T> Get()
        {
            var item = pool.Get();
            item.pooling = true;
            return item;
        }

        public static List<T> Get(int capacity)
        {
            var item = pool.Get();
            item.pooling = true;
            // Capacity only grows: a recycled list with capacity 64 keeps 64 when 16 is asked,
            // while one with capacity 4 is raised to 16.
            if (item.Capacity < capacity)
                item.Capacity = capacity;
            return item;
        }

        public static void Release(List<T> list)
        {
            item item = list as item;
            if (item == null || !item.pooling)
                return;
            item.pooling = false;
            item.Clear();
            pool.Release(item);
        }

        public static int countAll
        {
            get { return pool.countAll; }
        }
        public static int countActive
        {
            get { return pool.countActive; }
        }
        public static int countInactive
        {
            get { return pool.countInactive; }
        }
    }
}
