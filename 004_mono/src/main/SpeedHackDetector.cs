/*
 * Exposes the library's SpeedHackDetector_Dll as a sealed class in this namespace, adding nothing
 * to it.
 */
using pure.anticheat;

namespace main
{
    public sealed class SpeedHackDetector : SpeedHackDetector_Dll
    {


    }
}
