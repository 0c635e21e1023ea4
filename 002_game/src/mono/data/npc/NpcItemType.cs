using pure.lua;

namespace game.mono.data.npc
{
    /// <summary>
    ///     Npc的收购修理物品的类型
    /// </summary>
    [LuaNameSpace]
    public enum NpcItemType
    {
        //货币
        Currency,

        //道具
        Props,

        //属性
        Property
    }
}
