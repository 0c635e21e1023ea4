using System;
using System.Collections.Generic;
using pure.utils.memory;

namespace dl.sequence.ui
{
    /// <summary>
    /// A list taken from ListPool for one scope: `using var h = PooledList&lt;T&gt;.Get();` fills
    /// h.list and hands it back to the pool when the scope ends.
    /// </summary>
    public readonly struct PooledList<T> : IDisposable
    {
        public readonly List<T> list;

        private PooledList(List<T> list)
        {
            this.list = list;
        }

        public static PooledList<T> Get()
        {
            return new PooledList<T>(ListPool<T>.Get());
        }

        public void Dispose()
        {
            ListPool<T>.Release(list);
        }
    }
}
