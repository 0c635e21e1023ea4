using pure.lua;

namespace game.lua
{
    /// <summary>
    /// Main is 0 through Activity at 6.
    /// </summary>
    [LuaNameSpace]
    public enum MissionType
    {
        /*主线任务*/
        Main,

        /*支线任务*/
        Branch,

        /*野外随机事件*/
        Field,

        /*突发事件*/
        RandomEvent,

        /*公告板*/
        Billboard,

        /*成就*/
        Achievement,

        /*活动类型*/
        Activity,

        /// <summary>
        /// Disable is 7. Any new type placed before it changes its number.
        /// </summary>
        Disable,
    }
}
