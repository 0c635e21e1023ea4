using System;
using System.Collections.Generic;
using pure.utils.debug;

namespace pure.utils.memory
{
    /// <summary>
    /// Reuses instances of T: Get pops a released instance or creates one, Release pushes it
    /// back. onGet runs on every Get, onRelease on every Release. Releasing the instance that is
    /// already on top of the pool is logged as an error and ignored. Get and Release may come from
    /// different threads (ThreadSystem runners release themselves on worker threads).
    /// </summary>
    public class ObjectPool<T> where T : new()
    {
        private readonly Stack<T> _stack = new Stack<T>();
        private readonly Action<T> _onGet;
        private readonly Action<T> _onRelease;

        public int countAll { get; private set; }

        public int countActive
        {
            get { return countAll - countInactive; }
        }

        public int countInactive
        {
            get
            {
                lock (_stack) return _stack.Count;
            }
        }

        public ObjectPool() : this(null, null)
        {
        }

        public ObjectPool(Action<T> onGet) : this(onGet, null)
        {
        }

        public ObjectPool(Action<T> onGet, Action<T> onRelease)
        {
            _onGet = onGet;
            _onRelease = onRelease;
        }

        public T Get()
        {
            T element;
            lock (_stack)
            {
                if (_stack.Count == 0)
                {
                    element = new T();
                    countAll++;
                }
                else
                {
                    element = _stack.Pop();
                }
            }

            _onGet?.Invoke(element);
            return element;
        }

        public void Release(T element)
        {
            lock (_stack)
            {
                if (_stack.Count > 0 && ReferenceEquals(_stack.Peek(), element))
                {
                    GlobalLogger.Error("Internal error. Trying to destroy object that is already released to pool.");
                    return;
                }
            }

            _onRelease?.Invoke(element);
            lock (_stack)
            {
                _stack.Push(element);
            }
        }
    }
}
