/*
 * Two detect modes, Normal and AllEnemy; the enum carries the LuaNameSpace attribute.
 */
using pure.lua;

namespace game.ai.entity
{
    [LuaNameSpace]
    public enum DetectMode
    {
        Normal,
        AllEnemy,
    }
}
