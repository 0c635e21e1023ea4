/*
 * Bit-flag entity kinds; each value is a distinct power of two, so kinds combine with bitwise OR,
 * and None is zero.
 */
using System;
using pure.lua;

namespace game.ai.entity
{
    [Flags]
    [LuaNameSpace]
    public enum EntityType
    {
        None = 0,
        Host = 1,
        Player = 2,
        Npc = 4,
        Drop = 8,
        Teleport = 16,
        Bullet = 32,
        Region = 64,
        NpcRegion = 128,
        Temp = 256,
    }
}
