/*
 * Sealed concrete subclass of CurveData_Dll with an empty body.
 */
using game.mono.data;

namespace mono.data
{
    public sealed class CurveData : CurveData_Dll
    {
    }
}
