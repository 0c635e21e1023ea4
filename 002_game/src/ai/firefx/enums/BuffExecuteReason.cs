/*
 * Reasons a buff executes; besides None (0), only CollideHit (1) is defined.
 */
using game.ai.entity;
using game.ai.machine.vo;
using pure.lua;

namespace game.ai.firefx.enums
{

    [LuaNameSpace]
    public enum BuffExecuteReason
    {
        None = 0,
        /// <summary>
        /// 碰撞伤害
        /// </summary>
        CollideHit = 1

    }
}
