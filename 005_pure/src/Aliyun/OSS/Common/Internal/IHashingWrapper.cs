using System;

namespace Aliyun.OSS.Common.Internal
{
    /// <summary>
    /// Hashing wrapper.
    /// </summary>
    public interface IHashingWrapper : IDisposable
    {
        /// <summary>
        /// Clears just used by SHA implementation wrapper.
        /// </summary>
        void Clear();

        /// <summary>
        /// Hashed block date.
        /// </summary>
        /// <param name="buffer">Content buffer</param>
        /// <param name="offset">The offset of the buffer</param>
        /// <param name="count">The data length</param>
        void AppendBlock(byte[] buffer, int offset, int count);

        /// <summary>
        /// Hashes based on last block
        /// </summary>
        /// <param name="buffer">The content buffer</param>
        /// <returns>MD5 value of the hash result.</returns>
        byte[] AppendLastBlock(byte[] buffer);
    }
}
