using pure.lua;
using XLua;

namespace game.ui
{
    /// <summary>
    /// Event kinds Lua passes to UIRendererBase's AddListener/RemoveListener; each picks the
    /// interfaces a listener is tried on.
    /// </summary>
    [LuaCallCSharp]
    [LuaNameSpace]
    public enum UIEventType
    {
        CLICK,
        VALUE_CHANGED,
        DRAG,
        DROP,
        DATA_LIST_ITEM,
        COMPLETE_EVENT,
    }

    /// <summary>
    /// Component kinds Lua passes to UIRendererBase.GetUI; each picks the interface looked up.
    /// </summary>
    [LuaCallCSharp]
    [LuaNameSpace]
    public enum UIComponentType
    {
        CLICKABLE,
        DRAGABLE,
        DROPABLE,
        DATA_LIST,
        VALUE_CHANGE,
    }
}
