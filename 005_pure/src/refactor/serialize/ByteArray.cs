/*
 * Serializes values into a pooled MemoryStream and reads them back, using UTF-8 for text through
 * StringConvert. Writes go through BitConverter or the stream and advance a single Position that
 * reads share, so after writing, call Reset before reading from the start. Reads take bytes
 * straight from the stream's internal buffer at Position and then advance it by the value's size.
 * Strings and nested arrays are stored as an int byte count followed by the bytes, the same layout
 * FileReader and FileWriter use for strings.
 */
using System;
using System.IO;
using System.Text;
using pure.utils.fileTools;
using pure.utils.memory;
using pure.utils.mathTools;

namespace pure.refactor.serialize
{
    public static class StringConvert
    {
        private static Encoding codePage = Encoding.UTF8;

        /// <summary>
        /// Null gives null instead of throwing; an empty string gives an empty array.
        /// </summary>
        public static byte[] GetByte(string temp)
        {
            return temp == null ? null : codePage.GetBytes(temp);
        }

        /// <summary>
        /// len is a byte count, not a character count; a character such as "é" takes two bytes.
        /// </summary>
        public static string GetString(byte[] buffer, int index, int len)
        {
            return codePage.GetString(buffer, index, len);
        }
    }

    public class ByteArray : IDisposable, IByteReader
    {
        private MemoryStream _stream;

        public long position => _stream.Position;
        public long length => _stream.Length;

        public long byteAvailable => length - position;

        public ByteArray()
        {
            _stream = StreamManagerCenter.GetStream();
        }

        /// <summary>
        /// Rewinds after copying so the caller's bytes can be read from the start.
        /// </summary>
        public ByteArray(byte[] ba) : this()
        {
            _stream.Write(ba, (int) _stream.Position, ba.Length);
            _stream.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// A count of -1 means the whole array; returns the position after the write, for example 4
        /// after writing 4 bytes at position 0.
        /// </summary>
        public long WriteBytes(byte[] bytes, int offset = 0, int count = -1)
        {
            if (count == -1)
            {
                count = bytes.Length;
            }

            _stream.Write(bytes, offset, count);
            return position;
        }

        public byte[] ReadBytes(int len)
        {
            byte[] temp = new byte[len];
            _stream.Read(temp, 0, len);
            return temp;
        }

        public long WriteBool(bool value)
        {
            // BitConverter gives one byte for a bool, which ReadBool consumes.
            return WriteBytes(BitConverter.GetBytes(value));
        }

        public bool ReadBool()
        {
            // Any nonzero byte reads as true.
            bool temp = BitConverter.ToBoolean(_stream.GetBuffer(), (int) _stream.Position);
            _stream.Position += 1;
            return temp;
        }

        public long WriteByte(byte value)
        {
            _stream.WriteByte(value);
            return position;
        }

        public byte ReadByte()
        {
            byte temp = _stream.GetBuffer()[_stream.Position];
            _stream.Position++;
            return temp;
        }

        public long WriteShort(short value)
        {
            return WriteBytes(BitConverter.GetBytes(value));
        }

        public short ReadShort()
        {
            short temp = BitConverter.ToInt16(_stream.GetBuffer(), (int) _stream.Position);
            _stream.Position += 2;
            return temp;
        }

        public long WriteInt(int value)
        {
            return WriteBytes(BitConverter.GetBytes(value));
        }

        public int ReadInt()
        {
            int temp = BitConverter.ToInt32(_stream.GetBuffer(), (int) _stream.Position);
            _stream.Position += 4;
            return temp;
        }

        public long WriteUint(uint value)
        {
            return WriteBytes(BitConverter.GetBytes(value));
        }

        public uint ReadUint()
        {
            uint temp = BitConverter.ToUInt32(_stream.GetBuffer(), (int) _stream.Position);
            _stream.Position += 4;
            return temp;
        }

        public long WriteLong(long value)
        {
            return WriteBytes(BitConverter.GetBytes(value));
        }

        public long ReadLong()
        {
            long temp = BitConverter.ToInt64(_stream.GetBuffer(), (int) _stream.Position);
            _stream.Position += 8;
            return temp;
        }

        public double ReadDouble()
        {
            double temp = BitConverter.ToDouble(_stream.GetBuffer(), (int) _stream.Position);
            _stream.Position += 8;
            return temp;
        }

        public long WriteFloat(float value)
        {
            return WriteBytes(BitConverter.GetBytes(value));
        }

        public float ReadFloat()
        {
            float temp = BitConverter.ToSingle(_stream.GetBuffer(), (int) _stream.Position);
            _stream.Position += 4;
            return temp;
        }

        /// <summary>
        /// 写字符串(无长度)
        /// </summary>
        public long WriteChars(string str)
        {
            // Null and empty strings write nothing, and no length is stored, so the reader must
            // already know the byte count to pass to ReadChars.
            if (!string.IsNullOrEmpty(str))
            {
                byte[] buf = StringConvert.GetByte(str);
                WriteBytes(buf);
            }

            return _stream.Position;
        }

        public string ReadChars(int len)
        {
            string str = StringConvert.GetString(_stream.GetBuffer(), (int) _stream.Position, len);
            _stream.Position += len;
            return str;
        }

        /// <summary>
        /// 写字符串(int)
        /// </summary>
        public long WriteString(string value)
        {
            // Null and empty both write a length of 0 and read back as string.Empty.
            if (string.IsNullOrEmpty(value))
            {
                return WriteInt(0);
            }

            byte[] temp = StringConvert.GetByte(value);
            // The prefix is the UTF-8 byte count, so "abc" writes the int 3 and then 3 bytes, 7
            // bytes in all.
            WriteInt(temp.Length);
            WriteBytes(temp);
            return _stream.Position;
        }

        public string ReadString()
        {
            int len = ReadInt();
            // A length of zero or less consumes only the int and yields an empty string.
            if (len > 0)
            {
                string str = StringConvert.GetString(_stream.GetBuffer(), (int) _stream.Position, len);
                _stream.Position += len;
                return str;
            }

            return string.Empty;
        }

        public void WriteHash(HashCode code)
        {
            WriteUint(code[0]);
            WriteUint(code[1]);
            WriteUint(code[2]);
            WriteUint(code[3]);
        }

        public HashCode ReadHash()
        {
            // Arguments run left to right, so the four words come back in the order WriteHash
            // wrote them.
            return new HashCode(ReadUint(), ReadUint(), ReadUint(), ReadUint());
        }

        public IByteReader ReadChild()
        {
            // Returns a separate ByteArray holding a copy of the next length-prefixed block.
            return ReadByteArray();
        }

        /// <summary>
        /// 复位position
        /// </summary>
        public void Reset()
        {
            _stream.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// 是否可读
        /// </summary>
        public bool ByteAvailable()
        {
            return byteAvailable > 0;
        }

        public long WriteByteArray(ByteArray value)
        {
            // Copies the whole content of value, whatever its position; Length limits the copy
            // because the internal buffer can be larger than the data.
            byte[] buffer = value._stream.GetBuffer();
            int len = (int) value._stream.Length;
            this.WriteInt(len);
            WriteBytes(buffer, 0, len);
            return position;
        }

        public ByteArray ReadByteArray()
        {
            ByteArray array = new ByteArray();
            int len = this.ReadInt();
            byte[] buffer = _stream.GetBuffer();
            // Copies len bytes starting at the parent's current position into the child, rewinds
            // the child for reading, then moves the parent past the block.
            array._stream.Write(buffer, (int) _stream.Position, len);
            array._stream.Seek(0, SeekOrigin.Begin);
            _stream.Position += len;
            return array;
        }

        public byte[] ToBuffer(int len)
        {
            byte[] buffer = this._stream.GetBuffer();
            byte[] temp = new byte[len];
            int offset = (int) _stream.Position;
            // Copies from the current position and advances it, so repeated calls return
            // consecutive slices.
            Buffer.BlockCopy(buffer, offset, temp, 0, len);
            this._stream.Position += len;
            return temp;
        }

        public byte[] ToBuffer()
        {
            // Rewinds first so the whole content is returned; the position ends at the end of the
            // data.
            _stream.Seek(0, SeekOrigin.Begin);
            return ToBuffer((int) _stream.Length);
        }

        public ByteArray Compress()
        {
            return Compress(-1);
        }

        /// <summary>
        /// 压缩
        /// </summary>
        public ByteArray Compress(int level)
        {
            byte[] bytes = ToBuffer();
            // The level is passed through unchanged to ByteArrayTools.Zip; the overload without a
            // level passes -1.
            bytes = ByteArrayTools.Zip(bytes, level);
            // The uncompressed content is replaced by the compressed bytes, rewound for reading,
            // and the same instance is returned for chaining.
            Clear();
            _stream.Write(bytes, 0, bytes.Length);
            _stream.Seek(0, SeekOrigin.Begin);
            return this;
        }

        /// <summary>
        /// 移除内存
        /// </summary>
        public void Clear()
        {
            _stream.SetLength(0);
        }

        ~ByteArray()
        {
            do_dispose();
        }

        private void do_dispose()
        {
            if (_stream != null)
            {
                _stream.Close();
            }

            // Nulling the field makes later calls do nothing, so Dispose and the finalizer can
            // both run; any other member used after this will fail on the null stream.
            _stream = null;
        }

        public void Dispose()
        {
            do_dispose();
            GC.SuppressFinalize(this);
        }
    }
}
