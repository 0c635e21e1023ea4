/*
 * Stores unmanaged values in a ring buffer of fixed size. _start marks the oldest item and Count
 * says how many follow it, with every position wrapping modulo _capacity. The pointer indexer and
 * Add() give raw pointers into the backing array, which FixBlock returns for pinning. The
 * enumerator walks the Count items in order, starting at _start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace pure.database.structure
{
    public partial class UnsafeRepeatList<T> : IEnumerable<T> where T : unmanaged
    {
        /// <summary>
        /// Reads the live list rather than a snapshot: each MoveNext uses the current Count and
        /// _start. With capacity 4, start 3 and Count 2 it yields slot 3, then slot 0.
        /// </summary>
        private struct Enumerator : IEnumerator<T>
        {
            private T app;
            public T Current
            {
                get { return app; }
                private set { app = value; }
            }

            object IEnumerator.Current => Current;

            private UnsafeRepeatList<T> _queue;
            private int _index;

            internal Enumerator(UnsafeRepeatList<T> queue)
            {
                _queue = queue;
                Current = default(T);
                _index = 0;
            }

            public bool MoveNext()
            {
                if (_index >= _queue.Count)
                {
                    Current = default(T);
                    return false;
                }

                int pointer = (_index + _queue._start) % _queue._capacity;
                Current = _queue._array[pointer];
                _index++;
                return true;
            }

            public void Reset()
            {
                _index = 0;
                Current = default(T);
            }

            public void Dispose()
            {
            }
        }

        private T[] _array;
        private int _start;
        private int _capacity;
        public int Count { get; private set; }

        public int Capacity
        {
            get { return _capacity; }
            // A new capacity allocates a new array and resets start and Count, so stored items are
            // dropped; setting the same value keeps them.
            set
            {
                if (_capacity != value)
                {
                    _capacity = value;
                    _array = new T[_capacity];
                    Clear();
                }
            }
        }

        public UnsafeRepeatList(int cap)
        {
            _capacity = cap;
            _array = new T[cap];
        }

        public unsafe T* this[int index]
        {
            // Writes through a pinned pointer into the slot index places past the oldest item,
            // wrapping at capacity; with capacity 8, start 6 and index 3 it writes slot 1. Count
            // is not checked or changed here. Reading gives the pointer to that slot, valid while
            // the caller keeps FixBlock() pinned.
            get
            {
                fixed (T* tpointer = _array)
                {
                    return tpointer + (index + _start) % _capacity;
                }
            }
            set
            {
                fixed (T* tpointer = _array)
                {
                    var wPtr = (index + _start) % _capacity;
                    tpointer[wPtr] = *value;
                }
            }
        }

        /// <summary>
        /// Uses the given array itself as storage with Count 0, so the values already in it are not
        /// counted as items.
        /// </summary>
        public UnsafeRepeatList(T[] arr)
        {
            _capacity = arr.Length;
            _array = arr;
        }

        /// <summary>
        /// Returns the backing array itself; a later Capacity change replaces that array.
        /// </summary>
        public T[] FixBlock()
        {
            return _array;
        }

        /// <summary>
        /// Reads the value already in the slot just past the newest item, wrapping at capacity,
        /// passes it to Add(T) and returns that call's pointer.
        /// </summary>
        public unsafe T* Add()
        {
            int wPtr = (_start + Count) % _capacity;
            var item = _array[wPtr];
            return Add(item);
        }


        public void Clear()
        {
            Clear(false);
        }

        /// <summary>
        /// Only a reset zeroes the array; otherwise old values stay in their slots, and Add() later
        /// reads them as the starting value.
        /// </summary>
        public void Clear(bool reset)
        {
            _start = 0;
            Count = 0;
            if (reset)
            {
                Array.Clear(_array, 0, _array.Length);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
