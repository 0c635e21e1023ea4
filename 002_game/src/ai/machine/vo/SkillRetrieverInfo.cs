/*
 * Entity and target ids, attack entry time as a double, and a distance, all readable from Lua.
 */
using XLua;

namespace game.ai.machine.vo
{
    [GCOptimize]
    [LuaCallCSharp]
    public struct SkillRetrieverInfo
    {
        public long entityId;
        public long targetId;
        public double enterAttackTime;
        public float distance;
    }
}
