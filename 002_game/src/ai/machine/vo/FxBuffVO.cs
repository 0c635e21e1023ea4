/*
 * Links host and target entity ids to a buff id, duration and overlay cap, passable to Lua.
 */
using XLua;

namespace game.ai.machine.vo
{
    [GCOptimize]
    [LuaCallCSharp]
    public struct FxBuffVO
    {
        public long hostId;
        public long targetId;
        public int buffId;
        public float duration;
        public int maxOverlay;
    }
}
