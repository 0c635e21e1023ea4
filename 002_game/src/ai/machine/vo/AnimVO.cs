/*
 * Blittable struct of two int and two float animation fields, readable from Lua without boxing.
 */
using XLua;
using pure.lua;

namespace game.ai.machine.vo
{
    [LuaCallCSharp]
    [GCOptimize]
    [LuaNameSpace]
    public struct AnimVO
    {
        public int type;
        public int name;
        public float value;
        public float duration;
    }
}
