/*
 * An event invoker that also accepts Lua functions as listeners.
 */
using pure.utils.events.simple;
using pure.utils.json;
using XLua;

namespace pure.ui
{
    public interface ILuaEvent : IEventInvoker
    {
        void AddListener(LuaFunction call);

        void RemoveListener(LuaFunction call);
    }
}
