using pure.utils.events.simple;

namespace pure.ui
{
    /// <summary>
    /// A UI element whose value the user changes; Lua listens through ILuaEvent.
    /// </summary>
    public interface IUIChangable : ILuaEvent
    {
    }

    /// <summary>
    /// A UI element with a value of T; listeners get the element's name and the new value.
    /// </summary>
    public interface IUIChangable<T> : ILuaEvent, IEventDispatcher<string, T>
    {
    }
}
