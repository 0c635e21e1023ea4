/*
 * Lua-visible action types. Idle through ExecuteSelected take ordinals 0 to 16 in the same order
 * as ActionMode, then the lists diverge: AttackIdle is 17 where ActionMode has FakeDead.
 */
using pure.lua;

namespace game.mono.data
{
    [LuaNameSpace]
    public enum ActionType
    {
        Idle,
        IdleSelected,
        Attack,
        Flee,
        Investigate,
        CallPolice,
        ReceiveAlarm,
        Help,
        CallHelp,
        ReceiveHelp,
        Back,
        Dead,
        InActivate,
        Execute,
        Plot,
        Locked,
        ExecuteSelected,

        /*战斗中的待机状态*/
        AttackIdle,

        /*能见到对象*/
        BecomeVisible,

        /*看不到对象*/
        BecomeInVisible,

        /*玩家对NPC攻击*/
        OnHit,

        /*等待目标复活*/
        WaitTargetRebirth,

        BackSoul0,
        BackSoul1,

        /*NPC自身复活*/
        Rebirth,
        /*退场*/
        QuitField,

        /*Panel 节点类型的调用事件优先级*/
        PanelCall1 = 1001,
        /// <summary>
        /// Follows the explicit 1001 on PanelCall1, so PanelCall2 and PanelCall3 are 1002 and 1003,
        /// while QuitField above stays at 25.
        /// </summary>
        PanelCall2 = 1002,
        PanelCall3 = 1003
    }
}
