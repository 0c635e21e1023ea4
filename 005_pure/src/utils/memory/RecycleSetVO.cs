namespace pure.utils.memory
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Auto release the list in using.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public struct RecycleSetVO<T> : System.IDisposable
    {
        /// <summary>
        /// Lets Dispose run more than once on the same value while releasing the set only once.
        /// </summary>
        private bool _disposed;

        /// hashset to release;
        private HashSet<T> _set;

        /// <summary>
        /// the hashset getting from cache.If you dont't want to use the cache.
        /// Please override the operator
        /// </summary>
        public HashSet<T> hashSet
        {
            // The set is fetched from the pool on first read, so an unread wrapper releases
            // nothing.
            get
            {
                if (_set == null)
                    _set = HashSetPool<T>.Get();
                return _set;
            }
        }
        /// <summary>
        /// Explicit implementation, reached through using or a cast. The set must not be used after
        /// release.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            if (_set != null)
            {
                HashSetPool<T>.Release(_set);
                _set = null;
            }
        }

    }

}
