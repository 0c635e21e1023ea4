/*
 * Mode and value pair with a NAME string constant, readable from Lua without boxing.
 */
using XLua;

namespace game.ai.machine.vo
{
    [LuaCallCSharp]
    [GCOptimize]
    public struct SkillCeoffModifier
    {
        public const string NAME = "skillCeoffModifier";
        public int mode;
        public float value;
    }
}
