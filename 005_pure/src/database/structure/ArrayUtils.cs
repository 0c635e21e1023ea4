using System;
using System.Collections.Generic;

namespace pure.database.structure
{
    /// <summary>
    /// Array and list helpers: growing a buffer, in-place shuffle and reverse, and removing the
    /// items a check selects.
    /// </summary>
    public static class ArrayUtils
    {
        /// <summary>
        /// Selects items for RemoveOn; a struct check avoids a delegate allocation.
        /// </summary>
        public interface ICheck<T>
        {
            bool Check(T v);
        }

        private static readonly Random s_random = new Random();

        /// <summary>
        /// A new array of at least size items, its length rounded up to a multiple of step, with
        /// the old items copied to its front.
        /// </summary>
        public static T[] Resize<T>(T[] array, int size, int step)
        {
            if (step <= 0) step = 1;
            var length = (size + step - 1) / step * step;
            var n = new T[length];
            if (array != null)
                Array.Copy(array, n, Math.Min(array.Length, length));
            return n;
        }

        /// <summary>
        /// Fisher-Yates shuffle in place.
        /// </summary>
        public static void Shuffle<T>(IList<T> list, Random random)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = random.Next(i + 1);
                var tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }

        public static void Shuffle<T>(IList<T> list)
        {
            lock (s_random)
            {
                Shuffle(list, s_random);
            }
        }

        public static void Reverse<T>(T[] array)
        {
            Array.Reverse(array);
        }

        /// <summary>
        /// Removes every item the check selects, keeping the order of the rest; returns how many
        /// were removed.
        /// </summary>
        public static int RemoveOn<T, C>(List<T> list, C check) where C : ICheck<T>
        {
            var kept = 0;
            for (var i = 0; i < list.Count; i++)
            {
                var v = list[i];
                if (check.Check(v)) continue;
                list[kept++] = v;
            }

            var removed = list.Count - kept;
            list.RemoveRange(kept, removed);
            return removed;
        }
    }
}
