/*
 * Writes ints, uints, longs, hashes and length-prefixed UTF-8 strings to a file, creating its
 * folder first when needed. Numbers are stored through an eight-byte scratch buffer in the
 * machine's byte order, the same layout BitConverter gives, so FileReader and ByteArray can read
 * them back.
 */
using System;
using System.IO;
using pure.utils.fileTools;
using pure.utils.mathTools;

namespace pure.refactor.serialize
{
    public class FileWriter : IDisposable
    {
        private FileStream _stream;
        private readonly byte[] _buffer = new byte[8];

        public FileWriter(string path)
        {
            string folder = FileTools.GetFolder(path);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            // OpenOrCreate keeps an existing file's bytes, so writing less than the old length
            // leaves its tail in place; SetLength can trim it.
            _stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write);
        }

        public void SetLength(long size)
        {
            _stream.SetLength(size);
        }

        public long Seek(long position, SeekOrigin origin)
        {
            return _stream.Seek(position, origin);
        }

        public void Flush(bool flushToDisk = false)
        {
            // With true, FileStream also flushes the operating system's buffers to disk.
            _stream.Flush(flushToDisk);
        }

        public void WriteByte(byte value)
        {
            _buffer[0] = value;
            _stream.Write(_buffer, 0, 1);
        }

        public void WriteInt(int value)
        {
            unsafe
            {
                // Pinning the buffer lets the int be stored straight into its first four bytes,
                // with no extra array allocated per call.
                fixed (byte* bufPtr = this._buffer)
                {
                    *(int*) bufPtr = value;
                }
            }

            _stream.Write(_buffer, 0, 4);
        }

        public void WriteUint(uint value)
        {
            unsafe
            {
                fixed (byte* bufPtr = this._buffer)
                {
                    *(int*) bufPtr = (int) value;
                }
            }

            _stream.Write(_buffer, 0, 4);
        }

        public void WriteHash(HashCode code)
        {
            WriteUint(code[0]);
            WriteUint(code[1]);
            WriteUint(code[2]);
            WriteUint(code[3]);
        }

        public void WriteLong(long value)
        {
            unsafe
            {
                fixed (byte* bufPtr = this._buffer)
                {
                    *(long*) bufPtr = value;
                }
            }

            _stream.Write(_buffer, 0, 8);
        }

        public void WriteString(string value)
        {
            // Null and empty both write only a zero length, which the readers turn into
            // string.Empty.
            if (string.IsNullOrEmpty(value))
            {
                WriteInt(0);
                return;
            }

            byte[] temp = StringConvert.GetByte(value);
            WriteInt(temp.Length);
            _stream.Write(temp, 0, temp.Length);
        }

        private void dispose()
        {
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
        }

        ~FileWriter()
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
