/*
 * Lua-visible drag states, from Start at zero to Fail at three.
 */
using pure.lua;

namespace game.mono
{
    [LuaNameSpace]
    public enum DragStatus
    {
        Start,
        Dragging,
        Success,
        Fail
    }
}
