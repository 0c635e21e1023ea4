/*
 * Lua-visible mediator events, with OnInit at zero followed by show, hide, visibility and move.
 */
using pure.lua;

namespace game.mediator.enums
{
    [LuaNameSpace]
    public enum MediatorEventType
    {
        /*初始化*/
        OnInit,

        /*显示事件*/
        OnShow,

        /*隐藏时间*/
        OnHide,

        /*可见状态调整 */
        OnVisible,

        /*移动状态*/
        OnMove
    }
}
