/*
 * Binary reading contracts: a reader of primitives, strings and hashes that can open nested child
 * readers, and a field reader that decodes one object using a shared string pool.
 */
using System.Collections.Generic;
using pure.utils.mathTools;

namespace pure.refactor.serialize
{
    public interface IBinFieldReader
    {
        object ReadObject(IByteReader ba, IList<string> strigPool);
    }

    public interface IByteReader
    {
        byte ReadByte();

        bool ReadBool();

        string ReadChars(int len);

        short ReadShort();

        int ReadInt();

        uint ReadUint();

        float ReadFloat();

        long ReadLong();

        double ReadDouble();

        string ReadString();

        HashCode ReadHash();

        /// <summary>
        /// Returns a nested reader; AssetReadContext and AssetDecoder read each block in turn this
        /// way.
        /// </summary>
        IByteReader ReadChild();

        void Reset();

        bool ByteAvailable();

        byte[] ToBuffer();

        byte[] ReadBytes(int len);

        long byteAvailable { get; }
    }
}
