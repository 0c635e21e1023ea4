/*
 * Mission states for Lua; GetMissionList sends them as integers 0 to 4.
 */
using XLua;
// ReSharper disable InconsistentNaming

namespace pure.lua
{
    [LuaNameSpace]
    public enum MissionStatus {
        Idle,
        Running,
        Success,
        Failure, 
        Ignore,
    }
}
