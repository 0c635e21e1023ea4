/*
 * Reads primitives from raw memory through a pointer, limited to a window that runs from the given
 * offset for size bytes. Each read first checks that the bytes fit inside the window, then reads
 * in place and advances the position. ReadChild and ReadStruct read an int length, return a reader
 * over that many following bytes, and skip the parent past them, so nested blocks share one buffer
 * without copying. Being a struct, every copy keeps its own position, and the memory behind the
 * pointer must stay valid and unmoved while any reader uses it.
 */
using System;
using pure.utils.mathTools;

namespace pure.refactor.serialize
{
    public unsafe struct UnsafeByteReader : IByteReader
    {
        private int _position;
        private readonly int _end;
        private readonly byte* _buffer;
        private readonly int _begin;

        public long byteAvailable => this._end - this._position;

        public UnsafeByteReader(byte* buf, int offset, int size)
        {
            this._buffer = buf;
            this._position = offset;
            this._begin = offset;
            // For example, an offset of 10 and a size of 20 give a window from 10 up to 30, which
            // excludes 30.
            this._end = offset + size;
        }

        public bool ByteAvailable()
        {
            return this._position < this._end;
        }

        private void assert(int size)
        {
            // A size of zero or less also throws; at position 10 with end 12, a size of 4 fails
            // because 14 is greater than 12.
            if (size <= 0 || _position + size > _end)
            {
                throw new ArgumentOutOfRangeException("size",
                    $@"p:{this._position} , size:{size}, end:{_end}");
            }
        }

        public byte ReadByte()
        {
            assert(1);
            return this._buffer[this._position++];
        }

        public bool ReadBool()
        {
            return ReadByte() != 0;
        }

        public short ReadShort()
        {
            assert(2);
            short res = *(short*) (this._buffer + _position);
            this._position += 2;
            return res;
        }

        public int ReadInt()
        {
            assert(4);
            int res = *(int*) (this._buffer + _position);
            this._position += 4;
            return res;
        }

        public uint ReadUint()
        {
            // The cast keeps the bits, so the int -1 reads as uint.MaxValue.
            return (uint) ReadInt();
        }

        public float ReadFloat()
        {
            int temp = ReadInt();
            // Reinterprets the four bytes as a float without any numeric conversion.
            return *(float*) (&temp);
        }

        public long ReadLong()
        {
            assert(8);
            long res = *(long*) (this._buffer + _position);
            this._position += 8;
            return res;
        }

        public double ReadDouble()
        {
            long temp = ReadLong();
            return *(double*) (&temp);
        }

        public HashCode ReadHash()
        {
            return new HashCode(ReadUint(), ReadUint(), ReadUint(), ReadUint());
        }

        public IByteReader ReadChild()
        {
            int len = ReadInt();
            // A zero-length block fails this check, so every child has at least one byte.
            assert(len);
            var res = new UnsafeByteReader(this._buffer, this._position, len);
            this._position += len;
            return res;
        }

        public UnsafeByteReader ReadStruct()
        {
            int len = ReadInt();
            assert(len);
            var res = new UnsafeByteReader(this._buffer, this._position, len);
            this._position += len;
            return res;
        }

        public void Reset()
        {
            // Returns to the window's own start, not to 0, so a child reader rewinds only within
            // its own block.
            _position = _begin;
        }

        byte[] IByteReader.ToBuffer()
        {
            // These byte-array and string reads always throw ArgumentException on this reader.
            throw new ArgumentException("Unsafe");
        }

        public string ReadChars(int len)
        {
            throw new ArgumentException("Unsafe");
        }

        byte[] IByteReader.ReadBytes(int len)
        {
            throw new ArgumentException("Unsafe");
        }

        string IByteReader.ReadString()
        {
            throw new ArgumentException("Unsafe");
        }
    }
}
