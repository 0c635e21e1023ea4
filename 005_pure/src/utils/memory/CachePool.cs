/*
 * Keeps a stack of reusable T instances. The constructor fills at least ten of them, Get pops the
 * top one and calls Reset on it before returning it, and Back pushes an item onto the top, growing
 * the array by one step when it is full. When Get finds the stack empty, it refills the lowest
 * step slots with fresh instances and tries again.
 */
namespace pure.utils.memory
{
    /// <summary>
    /// 缓存池
    /// </summary>
    public class CachePool<T> where T : IRecycle, new()
    {
        private T[] _pool;
        private int _capacity;
        private int _current;
        private readonly int _step;
        private readonly int _startSize;

        public CachePool(int size, int step)
        {
            // Sizes and steps of 10 or less become 10, so a requested size of 4 starts the pool
            // with 10 ready instances.
            size = size > 10 ? size : 10;
            _startSize = size;
            _capacity = size;
            _step = step > 10 ? step : 10;
            _pool = new T[size];
            for (int i = 0; i < size; i++)
            {
                _pool[i] = new T();
            }

            _current = size;
        }

        public T Get()
        {
            while (true)
            {
                if (_current > 0)
                {
                    var t = _pool[--_current];
                    t.Reset();
                    return t;
                }

                if (_pool.Length < _step)
                {
                    expend();
                }

                for (int i = 0; i < _step; i++)
                {
                    _pool[i] = new T();
                }

                _current = _step;
            }
        }


        public void Back(T item)
        {
            // _current equals the array length when every slot holds an item, so the array must
            // grow before the push.
            if (_current >= _pool.Length)
            {
                expend();
            }

            _pool[_current] = item;
            _current++;
        }

        /// <summary>
        /// 拓展缓存池大小
        /// </summary>
        private void expend()
        {
            // Grows by one step and keeps the first _capacity slots; with capacity 10 and step 10
            // the new array has 20 slots and the old 10 are copied.
            var ls = new T[_capacity + _step];
            System.Array.Copy(_pool, ls, _capacity);
            _capacity += _step;

            _pool = ls;
        }
    }
}
