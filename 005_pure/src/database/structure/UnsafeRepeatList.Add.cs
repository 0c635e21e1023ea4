namespace pure.database.structure
{
    public partial class UnsafeRepeatList<T>
    {
        /// <summary>
        /// Appends item as the newest; when full, it takes the oldest item's slot. Returns the
        /// pointer to the slot, valid while the caller keeps FixBlock() pinned.
        /// </summary>
        public unsafe T* Add(T item)
        {
            int wPtr = (_start + Count) % _capacity;
            if (Count == _capacity)
                _start = (_start + 1) % _capacity;
            else
                Count++;
            fixed (T* tpointer = _array)
            {
                tpointer[wPtr] = item;
                return tpointer + wPtr;
            }
        }
    }
}
