// Unity stand-in: UnityEngine.UI.Mask, which clips the MaskableGraphics below it (see MaskUtilities).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour
    {
    }
}
