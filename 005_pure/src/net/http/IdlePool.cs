/*
 * Hands out LoadUnit objects from a fixed array, preallocated to max and used as a stack. Pop
 * takes from the top and returns null once the pool is empty; Release pushes a unit back.
 */
using pure.utils.debug;

namespace pure.net.http
{
    internal class IdlePool
    {
        private readonly LoadUnit[] _pool;
        private  int             _index;

        internal IdlePool(int max)
        {
            _pool = new LoadUnit[max];
            _index = max;
            for (int i = 0; i < max; ++i)
            {
                _pool[i] = new LoadUnit();
            }
        }

        internal LoadUnit Pop()
        {
            if (_index <= 0)
            {
                return null;
            }
            // _index counts free units, so with max 5 the first Pop returns slot 4.
            return _pool[--_index];
        }

        internal void Release(LoadUnit unit)
        {
            _pool[_index++] = unit;
        }

        internal bool Empty()
        {
            return _index == 0;
        }

        public override string ToString()
        {
            return $"idles [{_index}/{_pool.Length}]";
        }
    }
}
