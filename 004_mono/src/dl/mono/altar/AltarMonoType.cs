/*
 * Holds one string constant, ALTAR_FUNC_SINGLE, used as a type key.
 */
using System.Diagnostics.CodeAnalysis;

namespace dl.mono.altar
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static class AltarMonoType
    {
        public const string ALTAR_FUNC_SINGLE     = "altarfunc_single";
    }
}
