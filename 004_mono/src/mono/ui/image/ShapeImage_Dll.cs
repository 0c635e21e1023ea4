using UnityEngine.UI;

namespace pure.ui {
    /// <summary>
    /// Base of the Shape image component. Nothing reads or calls a member of its own, so it adds
    /// none to Image.
    /// </summary>
    public abstract class ShapeImage_Dll : Image {
    }
}
