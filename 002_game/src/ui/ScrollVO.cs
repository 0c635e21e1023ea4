/*
 * Scroll window given as min and size; GCOptimize lets XLua pass the struct without boxing.
 */
using pure.lua;
using XLua;

namespace game.ui
{
    [GCOptimize]
    [LuaCallCSharp]
    public struct ScrollVO
    {
        public int min;
        public int size;
    }
}
