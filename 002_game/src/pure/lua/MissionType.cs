/*
 * Mission categories exported to Lua; values run from Main, 0, to Disable, 7.
 */
using XLua;
using XLua.LuaDLL;

namespace pure.lua
{
    [LuaNameSpace]
    public enum MissionType {
        Main,
        Branch,
        Field,
        RandomEvent,
        Billboard,
        Achievement,
        Activity,
        Disable,
    }
}
