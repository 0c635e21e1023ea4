/*
 * Serializable combo step record with a type code, id, duration and overlap, shareable with Lua
 * without boxing.
 */
using pure.refactor.property;
using XLua;

namespace game.ai.machine.vo
{
    [SerializeStruct]
    [LuaCallCSharp]
    [GCOptimize]
    public struct ComboVO
    {
        /// <summary>
        /// 0=Timer,1=Event
        /// </summary>
        public int type;

        public int id;
        public float duration;
        public float overlap;
    }
}
