using System.Collections.Generic;

namespace pure.database.structure
{
    /// <summary>
    /// Base comparer for sorting lists and arrays of objects. The same reference compares equal and
    /// null entries sort to the end, so subclasses only order two distinct live items.
    /// </summary>
    public abstract class ArrayObjectComparer<T> : IComparer<T> where T : class
    {
        public int Compare(T x, T y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return 1;
            if (y == null) return -1;
            return CompareUnit(x, y);
        }

        protected abstract int CompareUnit(T x, T y);
    }
}
