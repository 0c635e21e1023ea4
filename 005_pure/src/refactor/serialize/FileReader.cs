/*
 * Reads values in sequence from a file stream that it owns and disposes, rewinding to the start
 * when constructed. Integers, hashes and strings use the same layout that FileWriter and ByteArray
 * write: four-byte ints, four uints for a hash, and a length-prefixed UTF-8 string. One scratch
 * buffer is reused for every primitive read and for strings that fit in it.
 */
using System;
using System.IO;
using pure.utils.mathTools;

namespace pure.refactor.serialize
{
    public class FileReader : IDisposable
    {
        private FileStream _stream;
        private readonly byte[] _buffer;

        public long Position => _stream.Position;

        /// <summary>
        /// Opens the file for reading only; the file must already exist.
        /// </summary>
        public FileReader(string path) : this(new FileStream(path, FileMode.Open, FileAccess.Read))
        {
        }

        public FileReader(FileStream stream) : this(stream, 1024)
        {
        }

        public FileReader(FileStream stream, int size)
        {
            _stream = stream;
            _stream.Seek(0, SeekOrigin.Begin);
            // The size must be at least 8, because ReadLong reads eight bytes into this buffer.
            _buffer = new byte[size];
        }

        public bool ByteAvailable()
        {
            return _stream.Position < _stream.Length;
        }

        public byte ReadByte()
        {
            _stream.Read(_buffer, 0, 1);
            return _buffer[0];
        }

        public int ReadInt()
        {
            _stream.Read(_buffer, 0, 4);
            return BitConverter.ToInt32(_buffer, 0);
        }

        public uint ReadUint()
        {
            _stream.Read(_buffer, 0, 4);
            return BitConverter.ToUInt32(_buffer, 0);
        }

        public long ReadLong()
        {
            _stream.Read(_buffer, 0, 8);
            return BitConverter.ToInt64(_buffer, 0);
        }

        public HashCode ReadHash()
        {
            return new HashCode(ReadUint(), ReadUint(), ReadUint(), ReadUint());
        }

        public string ReadString()
        {
            int len = ReadInt();
            if (len > 0)
            {
                // A string longer than the buffer size given to the constructor is read
                // into a temporary array.
                byte[] buf = len <= _buffer.Length ? _buffer : new byte[len];
                _stream.Read(buf, 0, len);
                return StringConvert.GetString(buf, 0, len);
            }

            return string.Empty;
        }

        private void dispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
        }

        ~FileReader()
        {
            dispose();
        }

        public void Dispose()
        {
            dispose();
            GC.SuppressFinalize(this);
        }
    }
}
