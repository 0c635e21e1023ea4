using pure.ui;
using pure.utils.events.simple;

namespace game.mono
{
    /// <summary>
    /// UI element that can be dragged; listeners get its name and the drag data at each step.
    /// </summary>
    public interface IUIDragable : IEventDispatcher<string, DragData>, IEventInvoker, ILuaEvent
    {
    }
}
