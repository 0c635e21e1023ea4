/*
 * Implements a hash map with open addressing and double hashing, with a static pool of instances
 * and a shared empty-array holder. Each slot in the parallel _keys and _values arrays is empty,
 * live (Data) or a tombstone (Removed). _indexer lists live slots densely in positions 0 to
 * Count-1, so Get(idx) can walk entries by position. Add runs ensure_capacity, then the static add
 * helper, which ensure_capacity also uses to rebuild into larger arrays; find_location serves
 * Contains, TryGet, the indexer getter and Remove. Every public instance operation locks _root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pure.database.structure
{
    /// <summary>
    /// Holds one zero-length array per element type, shared by every reader of Buffer.
    /// </summary>
    public static class ZeroBuffer<T>
    {
        public static readonly T[] Buffer = new T[0];
    }


    public class HashMap<TK, TV>
    {
        /// <summary>
        /// Static per closed generic type, so all maps with the same TK and TV share one pool.
        /// </summary>
        private static readonly pure.utils.memory.ObjectPool<HashMap<TK, TV>> pool
            = new pure.utils.memory.ObjectPool<HashMap<TK, TV>>();

        /// <summary>
        /// Maps taken from here are flagged as pooled; Back accepts only such maps and ignores one
        /// built with new.
        /// </summary>
        public static HashMap<TK, TV> Get()
        {
            var map = pool.Get();
            map._pooling = true;
            return map;
        }
        
        /// <summary>
        /// Clears the map before pooling it, so the next user gets it empty; Capacity and array
        /// lengths stay as grown.
        /// </summary>
        public static void Back(HashMap<TK, TV> val)
        {
            if (!val._pooling)
            {
                return;
            }
            val.Clear();
            pool.Release(val);
        }
        
        /// <summary>
        /// Holds a slot's key, its state flags and ptr, the position in _indexer that points back
        /// at this slot.
        /// </summary>
        private struct Entry
        {
            internal Status status;
            internal TK key;
            internal int ptr;
        }

        /// <summary>
        /// A zeroed slot has neither flag and counts as empty. Lookups stop at an empty slot but
        /// probe past Removed tombstones.
        /// </summary>
        [Flags]
        private enum Status
        {
            Data = 1,
            Removed = 2
        }

        private bool _pooling;
        [NonSerialized] 
        private int _size;
        private Entry[] _keys;
        private TV[] _values;
        /// <summary>
        /// _indexer[p] is the slot of the p-th live entry for p below _size, and Entry.ptr is the
        /// inverse, so the two must change together.
        /// </summary>
        private int[] _indexer;
        private IEqualityComparer<TK> _comparer;

        public int Capacity { get; private set; }
        public int Count => _size;

        public HashMap()
            : this(4)
        {
        }

        public HashMap(int size)
            : this(size, EqualityComparer<TK>.Default)
        {
        }

        public HashMap(IEqualityComparer<TK> comparer)
            : this(4, comparer)
        {
        }

        /// <summary>
        /// Every public instance operation locks this object, and the private helpers are only
        /// reached from inside that lock.
        /// </summary>
        readonly object _root = new object();

        public HashMap(int capcity, IEqualityComparer<TK> comparer)
        {
            // Capacity is a prime from HashHelpers.GetPrime; the double-hash step reaches every
            // slot in its cycle only when the capacity is prime.
            this.Capacity = pure.utils.memory.HashHelpers.GetPrime(capcity);
            _keys = new Entry[this.Capacity];
            _values = new TV[this.Capacity];
            _indexer = new int[this.Capacity];
            _comparer = comparer;
        }


        private static int hash_0(int code, int m) { return code % m; }
        /// <summary>
        /// The step lies in 1..m-1 and is never zero. Example: code 17 with m 7 gives h0 3 and step
        /// 6, so probes go 3, 2, 1, 0, 6, 5.
        /// </summary>
        private static int hash_1(int code, int m) { return 1 + (code % (m - 1)); }

        /// <summary>
        /// Inserts or updates key in the given arrays and returns its slot, or -1 when no slot is
        /// found. idx is the live count: a new entry gets ptr = idx and is recorded at
        /// indexer[idx], then idx grows by one; an update leaves idx alone. Because the arrays are
        /// parameters, ensure_capacity can fill fresh arrays with it.
        /// </summary>
        private static int add(TK key, TV value, IList<Entry> keys, IList<TV> values, IList<int> indexer, int capacity, ref int idx, IEqualityComparer<TK> comparer)
        {
            // Masking the sign bit keeps the code non-negative, so every % result is a valid slot
            // index.
            var code = comparer.GetHashCode(key) & 0x7fffffff;
            var h0 = hash_0(code, capacity);
            var h1 = hash_1(code, capacity);

            var probe = h0;
            var free = -1;

            for (int i = 1; i < capacity; ++i)
            {
                // Removed slots are not matched by key; an empty slot with a default key matches
                // a key equal to default, and the status check then makes it a new live entry.
                if ((keys[probe].status & Status.Removed) == 0 && comparer.Equals(keys[probe].key, key))
                {
                    if ((keys[probe].status & Status.Data) == 0)
                    {
                        keys[probe] = new Entry { status = Status.Data, key = key, ptr = idx };
                        indexer[idx] = probe;
                        idx++;
                    }
                    values[probe] = value;
                    return probe;
                }
                else if ((keys[probe].status & Status.Data) == 0)
                {
                    if ((keys[probe].status & Status.Removed) != 0)
                    {
                        // Only the first tombstone is kept, and probing goes on because the key
                        // may still live further along the chain.
                        if (free == -1) free = probe;
                    }
                    else
                    {
                        // An empty slot ends the chain, so the key is new; it takes the earliest
                        // tombstone seen, if there was one.
                        if (free != -1) probe = free;
                        keys[probe] = new Entry { key = key, status = Status.Data, ptr = idx };
                        values[probe] = value;
                        indexer[idx] = probe;
                        idx++;
                        return probe;
                    }
                }
                 
                var next = (h0 + i * h1) % capacity;
                // Throws with the hash values if a step fails to move the probe.
                if (next == probe)
                {
                    throw new Exception(string.Format("code:{0} , m:{1}, h0:{2}, h1:{3},p:{4}", code, capacity, h0, h1, next));
                }
                probe = next;
            }
            // The probe loop ended without finding an empty slot, but a remembered tombstone can
            // still take the new key.
            if (free != -1)
            {
                keys[free] = new Entry { key = key, status = Status.Data, ptr = idx };
                values[free] = value;
                indexer[idx] = free;
                idx++;
                return free;
            }
            return -1;
        }

        /// <summary>
        /// Grows when min reaches three quarters of Capacity. With Capacity 7, adding at Count 5
        /// asks for 6, which is at least 5.25, so the map is rebuilt at GetPrime(14).
        /// </summary>
        void ensure_capacity(int min)
        {
            if (min < this.Capacity * 0.75)
                return;

            var wCapacity = pure.utils.memory.HashHelpers.GetPrime(this.Capacity * 2);
            var wKeys = new Entry[wCapacity];
            var wValues = new TV[wCapacity];
            var wIndexer = new int[wCapacity];
            var idx = 0;

            // Reinserts live slots in slot order and drops tombstones, so the positions seen
            // through Get(idx) are renumbered after growth.
            for (int i = 0; i < _keys.Length; ++i)
            {
                if ((_keys[i].status & Status.Data) != 0)
                {
                    add(_keys[i].key, _values[i], wKeys, wValues, wIndexer, wCapacity, ref idx, _comparer);
                }
            }

            this._keys = wKeys;
            this._indexer = wIndexer;
            this._values = wValues;
            this.Capacity = wCapacity;
            this._size = idx;
        }

        /// <summary>
        /// Follows the same probe sequence as add. Tombstones are skipped, an empty slot means the
        /// key is absent, and a live slot with an equal key returns its index; otherwise the result
        /// is -1.
        /// </summary>
        int find_location(TK key)
        {
            var wCode = _comparer.GetHashCode(key) & 0x7fffffff;
            var h0 = hash_0(wCode, this.Capacity);
            var h1 = hash_1(wCode, this.Capacity);

            var probe = h0;
            for (int i = 1; i < this.Capacity; ++i)
            {
                if ((_keys[probe].status & Status.Removed) == 0)
                {
                    if ((_keys[probe].status & Status.Data) == 0)
                    {
                        return -1;
                    }
                    if (_comparer.Equals(_keys[probe].key, key))
                    {
                        return probe;
                    }
                }

                int next = (h0 + i * h1) % this.Capacity;
                if (next == probe)
                {
                    throw new Exception(string.Format("code:{0} , m:{1}, h0:{2}, h1:{3},p:{4}", wCode, this.Capacity, h0, h1, next));
                }
                probe = next;
            }
            return -1;
        }

        public int Add(TK key, TV value)
        {
            lock (_root)
            {
                // The growth check runs before it is known whether the key exists, so an update
                // can also cause a rebuild. _size is passed by ref so add advances it only for new
                // keys.
                ensure_capacity(this._size + 1);
                return add(key, value, this._keys, this._values, this._indexer, this.Capacity, ref this._size, _comparer);
            }
        }

        public bool Contains(TK key)
        {
            lock (_root)
            {
                return find_location(key) != -1;
            }
        }

        public bool TryGet(TK key, out TV value)
        {
            lock (_root)
            {
                int wLoc = find_location(key);
                if (wLoc != -1)
                {
                    value = this._values[wLoc];
                    return true;
                }
                value = default(TV);
                return false;
            }
        }

        public int Remove(TK key)
        {
            lock (_root)
            {
                int loc = find_location(key);
                if (loc != -1)
                {
                    var wEntry = _keys[loc];
                    // Leaves a tombstone rather than an empty slot, so lookups for keys placed
                    // further along the same probe chain still continue past it.
                    _keys[loc] = new Entry() { status = Status.Removed };
                    _size--;
                    // cover 
                    var wPtr = wEntry.ptr;
                    // Moves the last _indexer position into the freed one and repoints that
                    // entry's ptr. Example: with _indexer [5, 2, 9] and the removed entry at
                    // position 1, size drops to 2, slot 9 gets ptr 1, and _indexer becomes [5, 9,
                    // -1].
                    if (wPtr != _size)
                    {
                        var wIndex      = _indexer[_size];
                        var wCloneEntry = _keys[wIndex];
                        wCloneEntry.ptr = wPtr;
                        this._keys[wIndex] = wCloneEntry;
                        this._indexer[wPtr] = wIndex;
                    }

                    _indexer[_size] = -1;
                }
                // Returns the freed slot, or -1 when the key was absent.
                return loc;
            }
        }

        /// <summary>
        /// A missing key reads as default(TV), the same as a stored default value; TryGet tells the
        /// two apart. The setter adds or overwrites through Add.
        /// </summary>
        public TV this[TK key]
        {
            get
            {
                int wIndex;
                lock (_root)
                {
                    wIndex = find_location(key);
                    return wIndex == -1 ? default(TV) : _values[wIndex];
                }
            }
            set { this.Add(key, value); }
        }

        /// <summary>
        /// Reads the entry at dense position idx, from 0 to Count-1; Remove and growth can change
        /// which entry sits at a given position.
        /// </summary>
        public void Get(int idx, out TK key, out TV value)
        {
            lock (_root)
            {
                if (idx < 0 || idx >= _size)
                {
                    throw new ArgumentOutOfRangeException("idx");
                }
                var wRealIndex = _indexer[idx];
                key = _keys[wRealIndex].key;
                value = _values[wRealIndex];
            }
        }

        /// <summary>
        /// Replaces this map's contents with src's. Arrays at least as long as src's are cleared
        /// and reused; shorter ones are reallocated to src's length. This map keeps its own
        /// comparer, and because probing uses Capacity, any array tail beyond src's length stays
        /// empty.
        /// </summary>
        public void Copy(HashMap<TK, TV> src)
        {
            lock (_root)
            {
                if (_indexer.Length < src._indexer.Length)
                {
                    _indexer = new int[src._indexer.Length];
                }
                else
                {
                    Array.Clear(_indexer, 0, _indexer.Length);
                }

                if (_keys.Length < src._keys.Length)
                {
                    _keys = new Entry[src._keys.Length];
                }
                else
                {
                    Array.Clear(_keys, 0, _keys.Length);
                }

                if (_values.Length < src._values.Length)
                {
                    _values = new TV[src._values.Length];
                }
                else
                {
                    Array.Clear(_values, 0, _values.Length);
                }

                this.Capacity = src.Capacity;
                this._size = src._size;

                // When src is empty, the cleared arrays already match it.
                if (_size > 0)
                {
                    Array.Copy(src._indexer, _indexer, src._indexer.Length);
                    Array.Copy(src._keys, _keys, src._keys.Length);
                    Array.Copy(src._values, _values, src._values.Length);
                }
            }
        }

        /// <summary>
        /// Empties every slot without shrinking; Capacity and array lengths are kept.
        /// </summary>
        public void Clear()
        {
            lock (_root)
            {
                Array.Clear(_indexer, 0, _indexer.Length);
                Array.Clear(_keys, 0, _keys.Length);
                Array.Clear(_values, 0, _values.Length);
                _size = 0;
            }
        }
    }
}
