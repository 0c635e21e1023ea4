using System;
using System.Collections;
using System.Collections.Generic;

namespace pure.database.structure
{
    /// <summary>
    /// First-in first-out queue holding at most max items in a ring buffer: enqueueing into a full
    /// queue overwrites the oldest item, so the newest max items are kept.
    /// </summary>
    public class RepeatQueue<T> : IEnumerable<T>
    {
        private readonly T[] _items;
        private int _head;

        public int Count { get; private set; }

        public RepeatQueue(int max)
        {
            if (max <= 0) throw new ArgumentOutOfRangeException(nameof(max));
            _items = new T[max];
        }

        public void Enqueue(T item)
        {
            if (Count == _items.Length)
            {
                // Full: the oldest item is overwritten and the head moves on to the next one.
                _items[_head] = item;
                _head = (_head + 1) % _items.Length;
                return;
            }
            _items[(_head + Count) % _items.Length] = item;
            Count++;
        }

        public T Dequeue()
        {
            if (Count == 0) throw new InvalidOperationException("queue empty");
            var item = _items[_head];
            _items[_head] = default(T);
            _head = (_head + 1) % _items.Length;
            Count--;
            return item;
        }

        /// <summary>
        /// Removes every queued item of type TSub that matches, keeping the order of the rest.
        /// Returns the number removed.
        /// </summary>
        public int Remove<TSub>(Predicate<TSub> match) where TSub : T
        {
            var kept = 0;
            var n = Count;
            for (var i = 0; i < n; i++)
            {
                var item = _items[(_head + i) % _items.Length];
                if (item is TSub sub && match(sub)) continue;
                _items[(_head + kept) % _items.Length] = item;
                kept++;
            }
            for (var i = kept; i < n; i++)
                _items[(_head + i) % _items.Length] = default(T);
            Count = kept;
            return n - kept;
        }

        public void Clear()
        {
            Array.Clear(_items, 0, _items.Length);
            _head = 0;
            Count = 0;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (var i = 0; i < Count; i++)
                yield return _items[(_head + i) % _items.Length];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
