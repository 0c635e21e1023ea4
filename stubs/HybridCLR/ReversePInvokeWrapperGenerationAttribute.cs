// Stand-in for HybridCLR's ReversePInvokeWrapperGenerationAttribute: under HybridCLR it reserves
// wrappers for native callbacks into interpreted code; .NET needs none, so it only keeps the count.
using System;

namespace HybridCLR
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ReversePInvokeWrapperGenerationAttribute : Attribute
    {
        public int ReserveWrapperCount { get; }

        public ReversePInvokeWrapperGenerationAttribute(int reserveWrapperCount)
        {
            ReserveWrapperCount = reserveWrapperCount;
        }
    }
}
