/*
 * Target moved by a tween percentage over a duration.
 */
namespace pure.ui
{
    public interface ITweenValue
    {
        void TweenValue(float floatPercentage);

        bool ignoreTimeScale { get; }

        float duration { get; }

        bool ValidTarget();
    }
}
