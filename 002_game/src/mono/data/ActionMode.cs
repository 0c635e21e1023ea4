using pure.lua;

namespace game.mono.data
{
    /// <summary>
    /// Ordinals 0 through 16 (Idle to ExecuteSelected) match ActionType. Casts between the two only
    /// match in that range.
    /// </summary>
    [LuaNameSpace]
    public enum ActionMode
    {
        Idle,
        IdleSelected,

        /*攻击模式*/
        Attack,

        /*逃跑模式*/
        Flee,

        /*调查模式*/
        Investigate,

        /*报警模式*/
        CallPolice,

        /*接收警报模式*/
        ReceiveAlarm,

        /*帮助模式*/
        Help,

        /*叫来帮手模式*/
        CallHelp,

        /*接收帮助模式*/
        ReceiveHelp,

        /*返回模式*/
        Back,

        /*死掉了*/
        Dead,

        /// <summary>
        /// InActivate is 12, the same as ActionType.InActivate.
        /// </summary>
        InActivate,

        /*执行节点*/
        Execute,

        /*剧情*/
        Plot,

        /*锁定*/
        Locked,

        /*选中状态执行*/
        ExecuteSelected,

        /*死掉要执行的模式*/
        FakeDead
    }
}
