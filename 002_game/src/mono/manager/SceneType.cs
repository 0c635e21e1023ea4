/*
 * Lua-exposed scene kinds as bit flags. Each member owns one bit, so several kinds combine with |
 * and are tested with &.
 */
using game.ai.entity;
using game.net;
using pure.lua;
using pure.utils;
using System;

namespace game.mono.manager
{
    [LuaNameSpace]
    [Flags]
    public enum SceneType
    {
        Wild = 1 << 0,    // 野外
        MainCity = 1 << 1,  // 主城
        MultiField = 1 << 2,  // 跨服
        MainField = 1 << 3,     // 主战场
        SingleField = 1 << 4,     // 战场
        UnionCity = 1 << 5,     // 联盟基地
        /// <summary>
        /// Scene_6 through Scene_16 fill bits 6 to 16. For example, Scene_10 is 1 &lt;&lt; 10 =
        /// 1024.
        /// </summary>
        Scene_6 = 1 << 6,
        Scene_7 = 1 << 7,
        Scene_8 = 1 << 8,
        Scene_9 = 1 << 9,
        Scene_10 = 1 << 10,
        Scene_11 = 1 << 11,
        Scene_12 = 1 << 12,
        Scene_13 = 1 << 13,
        Scene_14 = 1 << 14,
        Scene_15 = 1 << 15,
        Scene_16 = 1 << 16,
    }
}
