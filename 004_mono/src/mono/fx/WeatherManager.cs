/*
 * Sealed concrete subclass of WeatherManager_Dll with an empty body.
 */
using game.mono.fx;

namespace mono.fx
{
    public sealed class WeatherManager : WeatherManager_Dll
    {
    }
}
