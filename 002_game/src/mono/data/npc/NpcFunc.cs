namespace game.mono.data.npc
{
    /// <summary>
    /// Implicit values run from Shop 0 to PropWash 19. Building and later members have explicit
    /// numbers, so members inserted before PropWash shift only that first run.
    /// </summary>
    public enum NpcFunc
    {
        /*商店功能*/
        Shop,

        /*出售功能*/
        Sell,

        /*修理功能*/
        Repair,

        /*全部类型的BB委托*/
        BBWanted,
        /*玩家登记的委托*/
        BBDelegate,

        /*物品的强化*/
        Enhance,

        /*物品分解 */
        Resolve,

        /*锻造*/
        Forge,

        /*随机商店*/
        RandomShop,

        /*代币强化*/
        Token,

        /*彩票*/
        Bet,

        /*幻武*/
        PropPhantom,

        /*Recruit*/
        AssistantAll,
        /*战斗类*/
        AssistantFight,
        /*辅助类*/
        AssistantField,

        /*幻武试衣间*/
        DressRoomPhantom,

        /*头盔试衣间*/
        DressRoomHelmet,

        /*翅膀试衣间*/
        DressRoomWing,

        /*时装试衣间*/
        DressRoomFashion,

        /*道具洗点*/
        PropWash,

        /*建筑*/
        Building = 100,

        //可重复奖励
        RepeatReward = 110,

        //兑换商店
        ExchangeShop = 120,

        /*心力商店*/
        MindPower = 130,

        /*面板*/
        Panel = 199,
        /// <summary>
        /// Station is 200, just after Panel at 199. Panel has no room for a neighbour between them.
        /// </summary>
        Station = 200,

        /*建筑功能*/
        BuildingDef = 300,

        /*成就奖励功能*/
        Achievement = 500,

        /*可超越界面*/
        Generic = 600,

        //野外
        Fields = 1000,
        //风魔盘
        FengMoPan = 2000,

        /*魔法宝箱*/
        MagicBox = 3000,
        /// <summary>
        /// 活动积分商店——物品商店
        /// </summary>
        EventMerchandize = 4000,
    }
}
