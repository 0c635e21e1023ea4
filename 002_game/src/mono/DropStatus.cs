/*
 * Drop status passed to IUIDropable.ProcessDrag and used as the third type in its event
 * dispatcher.
 */
using pure.lua;

namespace game.mono
{
    [LuaNameSpace]
    public enum DropStatus
    {
        /*进入*/
        DropEnter,

        /*离开*/
        DropOut,

        /*已掉落*/
        Dropped
    }
}
