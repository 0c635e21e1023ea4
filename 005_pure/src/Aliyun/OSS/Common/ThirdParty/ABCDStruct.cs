namespace Aliyun.OSS.Common.ThirdParty
{
    /// <summary>
    /// Third party MD5 implementation.
    /// </summary>
    internal struct ABCDStruct
    {
        /// <summary>
        /// The four 32-bit state words of an MD5 computation.
        /// </summary>
        public uint A;
        public uint B;
        public uint C;
        public uint D;
    }
}
