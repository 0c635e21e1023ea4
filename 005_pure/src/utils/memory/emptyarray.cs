/*
 * Shares one zero-length array per element type instead of allocating new ones.
 */
namespace pure.utils.memory
{
    static public class EmptyArray<T>
    {
        public static readonly T[] Zero = new T[0];
    }
}
