/*
 * A field holding a min and max value of T.
 */
namespace pure.ui
{
    public interface IRangeField<T>
    {
        void SetRange(T min, T max);

        void GetRange(out T min, out T max);
    }
}
