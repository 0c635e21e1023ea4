/*
 * Image shapes; Circle has the same value as Round, which is 1.
 */
namespace pure.ui
{
    public enum ImageShape
    {
        Rect = 0,

        Round,

        RoundRect,

        Surround,

        Circle = Round,
    }
}
