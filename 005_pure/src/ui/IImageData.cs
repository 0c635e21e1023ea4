/*
 * Supplies an image string through GetImage.
 */
using pure.utils.json;

namespace pure.ui
{
    public interface IImageData
    {
        string GetImage();
    }
}
