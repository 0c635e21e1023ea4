using System.Collections.Generic;

namespace pure.database.structure
{
    /// <summary>
    /// Weighted random picks over a list: each draw takes one of the elements not yet picked,
    /// with chance proportional to its GetWeight().
    /// </summary>
    public static class ArrayRandom_ListMode
    {
        /// <summary>
        /// Appends up to qty distinct elements of src to dst. Elements of weight 0 or less are
        /// picked only once no positive weight is left, then uniformly.
        /// </summary>
        public static void Random<T>(IList<T> src, IList<T> dst, int qty) where T : IRandomElement
        {
            var left = new List<T>(src);
            while (qty-- > 0 && left.Count > 0)
            {
                float total = 0f;
                for (int i = 0; i < left.Count; i++)
                {
                    var w = left[i].GetWeight();
                    if (w > 0f) total += w;
                }

                int index = left.Count - 1;
                if (total > 0f)
                {
                    var r = UnityEngine.Random.Range(0f, total);
                    for (int i = 0; i < left.Count; i++)
                    {
                        var w = left[i].GetWeight();
                        if (w <= 0f) continue;
                        index = i;
                        if (r < w) break;
                        r -= w;
                    }
                }
                else
                {
                    index = UnityEngine.Random.Range(0, left.Count);
                }

                dst.Add(left[index]);
                left.RemoveAt(index);
            }
        }
    }
}
