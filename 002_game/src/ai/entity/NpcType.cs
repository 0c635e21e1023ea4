namespace game.ai.entity
{
    using pure.lua;
    using System;

    /// <summary>
    /// Flags: each value is one bit, so one NPC can combine roles, for example Npc | Warehouse = 5.
    /// </summary>
    [Flags]
    [LuaNameSpace]
    public enum NpcType
    {

        None = 0,

        Npc = 1,  //NPC

        Collect = 1 << 1, // 采集物

        Warehouse = 1 << 2, // 仓库

        Blacksmith = 1 << 3, //铁

        Stable = 1 << 4, //悟

        Merchandize = 1 << 5, //买

        Reward = 1 << 6, //悬赏

        Station = 1 << 7, // 传送阵

        /// <summary>
        /// The names Other_0 and Other_4 to Other_6 are kept as they stand; only the bit matters.
        /// </summary>
        Other_0 = 1 << 8, // 跳表

        Broken = 1 << 9, // 破损

        Trap = 1 << 10, // 陷阱

        Robot = 1 << 11, // 机器人

        Other_4 = 1 << 12,

        Other_5 = 1 << 13,

        Other_6 = 1 << 14,

        /// <summary>
        /// 1 &lt;&lt; 15 is the highest bit used; new roles must take unused bits below 31.
        /// </summary>
        Follow = 1 << 15,

    }
}
