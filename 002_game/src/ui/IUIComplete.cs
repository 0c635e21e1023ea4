using pure.ui;
using pure.utils.events.simple;

namespace game.ui
{
    /// <summary>
    /// UI element that reports when its run (a print, an effect) completes, with its name.
    /// </summary>
    public interface IUIComplete : IEventDispatcher<string>, IEventInvoker, ILuaEvent
    {
    }
}
