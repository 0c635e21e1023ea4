/*
 * UI effect that plays and reports whether it is playing.
 */
namespace pure.ui
{
    public interface IUIEffect
    {
        void Play();

        bool playing { get; }
    }
}
