namespace pure.utils.memory
{
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using UnityEngine;

    /// <summary>
    /// Auto release the list in using.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public struct RecycleListVO<T> : System.IDisposable
    {
        /// <summary>
        /// Lets Dispose run more than once on the same value while releasing the list only once.
        /// </summary>
        private bool _disposed;
        List<T> _list;

        /// <summary>
        /// the list getting from cache.
        /// If you dont't want to use the cache.Please override the operator
        /// </summary>
        public List<T> list
        {
            // The list is fetched from the pool on first read, so a wrapper that is never read
            // releases nothing.
            get
            {
                if (_list == null)
                    _list = ListPool<T>.Get();
                return _list;
            }
        }

        /// <summary>
        /// A wrapper whose list is already taken, so copies of it (a using variable, an out
        /// argument) share that one list and release it once.
        /// </summary>
        public static RecycleListVO<T> Create()
        {
            return new RecycleListVO<T> { _list = ListPool<T>.Get() };
        }

        public static RecycleListVO<T> Make(out RecycleListVO<T> vo)
        {
            vo = Create();
            return vo;
        }

        /// <summary>
        /// Explicit implementation, reached through using or a cast. The list must not be touched
        /// after release.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            if (_list != null)
            {
                ListPool<T>.Release(_list);
                _list = null;
            }
        }

    }
}
