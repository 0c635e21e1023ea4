/*
 * Movie playback events, Loop and Complete, exposed to Lua.
 */
using UnityEngine;

using pure.lua;
using pure.utils.events.simple;
using pure.utils.json;
using XLua;

namespace pure.ui
{
    [LuaNameSpace]
    [GCOptimize]
    [LuaCallCSharp]
    public enum MovieEvent
    {
        Loop,
        Complete
    }
}
