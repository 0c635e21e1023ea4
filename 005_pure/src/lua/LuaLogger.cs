/*
 * Routes XLua's log, warning and error messages into GlobalLogger; create_env installs it as
 * StaticLuaCallbacks.logger when none is set.
 */
namespace pure.lua
{
    using utils.debug;
    using XLua;

    public class LuaLogger : ILuaLogger
    {
        public void Log(string msg)
        {
            GlobalLogger.Log(true, msg);
        }

        public void LogWarning(string msg)
        {
            GlobalLogger.Warn(true, msg);
        }

        public void LogError(string msg)
        {
            GlobalLogger.Error(true, msg);
        }
    }
}
