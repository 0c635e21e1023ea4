/*
 * Keeps one lazily created ObjectPool per TKey/TValue pair, built with no onGet callback. Get
 * hands out a pooled or new dictionary, and Release clears it before pooling, so a caller must
 * stop using a dictionary once released.
 */
using System.Collections.Generic;

namespace pure.utils.memory
{
    public static class DictionaryPool<TKey, TValue>
    {
        static ObjectPool<Dictionary<TKey, TValue>> m_pool;
        static ObjectPool<Dictionary<TKey, TValue>> pool
        {
            get
            {
                return m_pool ?? (m_pool = new ObjectPool<Dictionary<TKey, TValue>>(null));
            }
        }

        public static Dictionary<TKey, TValue> Get()
        {
            return pool.Get();
        }

        public static void Release(Dictionary<TKey, TValue> item)
        {
            // Cleared before pooling so every Get returns an empty dictionary.
            item.Clear();
            pool.Release(item);
        }
    }
}
