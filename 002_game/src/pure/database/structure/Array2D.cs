/*
 * Keeps the grid in one flat array, row after row. Get and Set both go through index, which checks
 * the bounds before mapping a cell to its flat slot.
 */
using System.Collections;
using System.Collections.Generic;

namespace pure.database.structure
{
    /// <summary>
    /// Fixed grid of row x col cells stored row by row; enumeration walks the rows in order.
    /// </summary>
    public class Array2D<T> : IEnumerable<T>
    {
        private readonly T[] _items;

        public int row { get; }

        public int col { get; }

        public Array2D(int row, int col)
        {
            this.row = row;
            this.col = col;
            // A grid with a zero dimension is empty.
            _items = new T[row * col];
        }

        public T Get(int r, int c)
        {
            return _items[index(r, c)];
        }

        public void Set(int r, int c, T value)
        {
            _items[index(r, c)] = value;
        }

        private int index(int r, int c)
        {
            // The check matters: without it (0,4) in a 3x4 grid would quietly reach (1,0).
            if (r < 0 || r >= row || c < 0 || c >= col)
                throw new System.IndexOutOfRangeException($"({r},{c}) outside {row}x{col}");
            // In a 3x4 grid, (2,1) maps to 2*4+1 = 9.
            return r * col + c;
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (var i = 0; i < _items.Length; i++)
                yield return _items[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
