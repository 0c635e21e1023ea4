/*
 * UI container with a selected index and an item count that raises string events.
 */
using pure.utils.events.simple;
using pure.utils.json;
using XLua;

namespace pure.ui
{
    public interface ISelectableContainer : IUIElement, IUIChangable, IEventDispatcher<string>, IEventInvoker, ILuaEvent
    {
        int selectedIndex { get; set; }

        int length { get; }
    }
}
