/*
 * List action codes exposed to Lua as plain int constants rather than an enum.
 */
using XLua;
using pure.lua;

namespace game.ui
{

    [LuaNameSpace]
    [LuaCallCSharp]
    public static class ListAction
    {
        public const int CLICK = 0;
        public const int PRESS = 1;
        public const int RELEASE = 2;
    }

}
