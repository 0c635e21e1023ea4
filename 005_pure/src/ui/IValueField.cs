/*
 * Getters and setters for a single value and for keyed values.
 */
namespace pure.ui
{
    public interface IValueField<T>
    {
        void SetValue(T val);

        T GetValue();
    }

    public interface IValueField<in T1, T2>
    {
        void SetValue(T1 key, T2 val);

        T2 GetValue(T1 key);
    }
}
