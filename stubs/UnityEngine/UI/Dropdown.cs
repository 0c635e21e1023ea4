// Unity stand-in: UnityEngine.UI.Dropdown. The stand-in opens no option list, so hiding finds nothing
// to close.
namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        public void Hide()
        {
        }
    }
}
