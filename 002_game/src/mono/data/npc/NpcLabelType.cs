/*
 * NPC label flags. No member uses value 1, so HudBlood starts at 2; for example, HudBlood plus
 * Selected gives 18, and Any is 128.
 */
using System;

namespace game.mono.data.npc
{
    [Flags]
    public enum NpcLabelType
    {
        /*头顶的血条*/
        HudBlood = 1 << 1,

        /*悬停在Npc上的名字*/
        MouseOverHud = 1 << 2,

        /*任务标示*/
        Mission = 1 << 3,

        /*Npc被玩家选择的图标*/
        Selected = 1 << 4,

        /*攻击时的当前的战斗对象*/
        AttackFocus = 1 << 5,

        /*当战斗对象进入视野之后 */
        EnterAttackSymbol = 1 << 6,

        /*任意触发*/
        Any = 1 << 7
    }
}
