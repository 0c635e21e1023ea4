/*
 * SkillTarget holds indices 0 to 2, while SkillTargetMask gives the same three targets as bits 1,
 * 2 and 4, so Self | MainTarget is 5.
 */
using game.ai.entity;
using pure.lua;

namespace game.ai.firefx.enums
{
    [LuaNameSpace]
    public enum SkillTarget
    {

        Self = 0,

        CurrentTarget = 1,

        MainTarget = 2,

    }

    [LuaNameSpace]
    [System.Flags]
    public enum SkillTargetMask
    {

        Self = 1 << 0,

        CurrentTarget = 1 << 1,

        MainTarget = 1 << 2,

    }
}
