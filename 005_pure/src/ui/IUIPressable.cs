/*
 * Pressable element raising string and bool events; ManualInvoke passes the on flag.
 */
using pure.utils.events.simple;
using pure.utils.json;
using XLua;

namespace pure.ui
{
    public interface IUIPressable : IEventDispatcher<string, bool>, IEventInvoker, ILuaEvent
    {
        void ManualInvoke(bool on);
    }
}
