using System;
using System.Collections;
using System.Collections.Generic;

namespace pure.utils.memory
{
    /// <summary>
    /// List whose storage is borrowed from ListPool on first use and handed back on Dispose, for
    /// long-lived owners that release their lists explicitly (RecycleListVO covers using blocks).
    /// </summary>
    public class RecycleList<T> : IList<T>, IDisposable
    {
        private List<T> _list;

        /// <summary>
        /// The pooled list, fetched on first read; after Dispose a new one is borrowed.
        /// </summary>
        public List<T> list
        {
            get
            {
                if (_list == null) _list = ListPool<T>.Get();
                return _list;
            }
        }

        public int Count => _list == null ? 0 : _list.Count;

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get => list[index];
            set => list[index] = value;
        }

        public void Add(T item) => list.Add(item);

        public void AddRange(IEnumerable<T> items) => list.AddRange(items);

        public void Insert(int index, T item) => list.Insert(index, item);

        public bool Remove(T item) => _list != null && _list.Remove(item);

        public void RemoveAt(int index) => list.RemoveAt(index);

        public void Clear() => _list?.Clear();

        public bool Contains(T item) => _list != null && _list.Contains(item);

        public int IndexOf(T item) => _list == null ? -1 : _list.IndexOf(item);

        public void CopyTo(T[] array, int arrayIndex) => list.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            if (_list == null) return;
            ListPool<T>.Release(_list);
            _list = null;
        }
    }
}
