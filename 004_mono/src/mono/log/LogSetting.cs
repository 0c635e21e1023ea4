/*
 * Sealed concrete subclass of LogSetting_Dll with an empty body.
 */
using game.ui;

namespace mono.log
{
    public sealed class LogSetting : LogSetting_Dll
    {
    }
}
