/*
 * Clickable element raising string events, which can also be fired by hand.
 */
using pure.utils.events.simple;

namespace pure.ui
{
    public interface IUIClickable : IEventDispatcher<string>, IEventInvoker, ILuaEvent
    {
        void ManualInvoke();
    }
}
