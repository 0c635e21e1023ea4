using pure.lua;

namespace game.lua
{
    /// <summary>
    /// Idle 0, Running 1, Success 2, Failure 3 and Ignore 4, seen by Lua.
    /// </summary>
    [LuaNameSpace]
    public enum MissionStatus
    {
        Idle,
        Running,

        /// <summary>
        /// Success and Failure are finished states. Ignore marks a step that does not need to be
        /// run.
        /// </summary>
        Success,

        /// <summary>
        /// Failure
        /// </summary>
        Failure,

        /// <summary>
        /// 不需要走到这一步
        /// </summary>
        Ignore
    }
}
