// Unity stand-in: UnityEngine.UI.ContentSizeFitter (its fit modes, which the project's layout components use).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }
    }
}
