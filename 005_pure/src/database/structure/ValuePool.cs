/*
 * Gives each distinct item a stable index in the order it is first added. A pooled dictionary maps
 * items to indices and a pooled list maps indices back to items. Dispose or the finalizer returns
 * both collections to their pools.
 */
using System;
using System.Collections.Generic;
using pure.utils.memory;

namespace pure.database.structure
{
    public class ValuePool<T> : IDisposable
    {
        private Dictionary<T, int> _slots = DictionaryPool<T, int>.Get();
        private List<T> _list = ListPool<T>.Get();
        private bool _disposed;

        public int Count => _list.Count;

        public T this[int idx] => _list[idx];

        /// <summary>
        /// An item already present returns its existing index; a new item gets the next index,
        /// equal to Count before the add.
        /// </summary>
        public int Add(T item)
        {
            if (_slots.TryGetValue(item, out int idx))
            {
                return idx;
            }

            int wIndex = _list.Count;
            _list.Add(item);
            _slots.Add(item, wIndex);
            return wIndex;
        }

        /// <summary>
        /// The _disposed flag keeps the collections from being released twice when Dispose is
        /// called more than once.
        /// </summary>
        private void do_dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (_slots != null)
            {
                DictionaryPool<T, int>.Release(_slots);
                _slots = null;
            }

            if (_list != null)
            {
                ListPool<T>.Release(_list);
                _list = null;
            }
        }

        ~ValuePool()
        {
            do_dispose();
        }

        public void Dispose()
        {
            do_dispose();
            GC.SuppressFinalize(this);
        }
    }
}
