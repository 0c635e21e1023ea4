using pure.utils.events.simple;

namespace pure.ui
{
    /// <summary>
    /// Clickable element whose click carries a value: listeners get the element's name and the
    /// value (a link id, a map position ...).
    /// </summary>
    public interface IUIClickable<out T> : IEventDispatcher<string, T>, IEventInvoker, ILuaEvent
    {
    }
}
