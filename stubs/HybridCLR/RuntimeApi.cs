// Stand-in for HybridCLR's RuntimeApi and its enums. .NET runs generic code of ahead-of-time
// assemblies without extra metadata, so loading metadata only checks that the bytes are an assembly
// image with CLI metadata, as HybridCLR's loader requires.
using System;
using System.Collections.Immutable;
using System.Reflection.PortableExecutable;

namespace HybridCLR
{
    public enum HomologousImageMode
    {
        Consistent,
        SuperSet,
    }

    public enum LoadImageErrorCode
    {
        OK = 0,
        BAD_IMAGE_FORMAT,
    }

    public static class RuntimeApi
    {
        public static LoadImageErrorCode LoadMetadataForAOTAssembly(byte[] dllBytes, HomologousImageMode mode)
        {
            if (dllBytes == null)
                return LoadImageErrorCode.BAD_IMAGE_FORMAT;
            try
            {
                using (var pe = new PEReader(ImmutableArray.Create(dllBytes)))
                    return pe.HasMetadata ? LoadImageErrorCode.OK : LoadImageErrorCode.BAD_IMAGE_FORMAT;
            }
            catch (BadImageFormatException)
            {
                return LoadImageErrorCode.BAD_IMAGE_FORMAT;
            }
        }
    }
}
