using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using pure.database.structure;
using UnityEngine;

namespace pure.refactor.serialize
{
    /// <summary>
    /// Helpers of the binary formats: strings stored as an int index into a string pool written
    /// apart (-1 for null), vectors/rect/colour as floats, arrays as an int count (-1 for null) then
    /// the items, field readers by type (built-in ones plus those registered by the game), and zlib
    /// compression of whole buffers.
    /// </summary>
    public static class ByteArrayTools
    {
        private sealed class FieldReader<T> : IBinFieldReader
        {
            private readonly Func<IByteReader, IList<string>, T> _read;

            public FieldReader(Func<IByteReader, IList<string>, T> read)
            {
                _read = read;
            }

            public object ReadObject(IByteReader ba, IList<string> strigPool)
            {
                return _read(ba, strigPool);
            }
        }

        private static readonly Dictionary<Type, IBinFieldReader> readers = new Dictionary<Type, IBinFieldReader>();

        static ByteArrayTools()
        {
            Register((ba, sp) => ReadString(ba, sp));
            Register((ba, sp) => ReadVec2(ba));
            Register((ba, sp) => ReadVec3(ba));
            Register((ba, sp) => ReadVec4(ba));
            Register((ba, sp) => ReadRect(ba));
            Register((ba, sp) => ReadColor(ba));
            Register((ba, sp) => ReadArray<string>(ba, sp));
            Register((ba, sp) => ReadArray<int>(ba, sp));
            Register((ba, sp) => ba.ReadInt());
            Register((ba, sp) => ba.ReadFloat());
            Register((ba, sp) => ba.ReadBool());
            Register((ba, sp) => ba.ReadShort());
            Register((ba, sp) => ba.ReadByte());
            Register((ba, sp) => ba.ReadUint());
            Register((ba, sp) => ba.ReadLong());
        }

        /// <summary>Installs (or replaces) the reader of values of type T.</summary>
        public static void Register<T>(Func<IByteReader, IList<string>, T> reader)
        {
            readers[typeof(T)] = new FieldReader<T>(reader);
        }

        /// <summary>The reader of values of the type, null when there is none.</summary>
        public static IBinFieldReader Get(Type type)
        {
            IBinFieldReader reader;
            return readers.TryGetValue(type, out reader) ? reader : null;
        }

        public static string ReadString(this IByteReader ba, IList<string> stringPool)
        {
            var index = ba.ReadInt();
            return index < 0 ? null : stringPool[index];
        }

        public static void WriteString(this ByteArray ba, string value, ValuePool<string> stringPool)
        {
            ba.WriteInt(value == null ? -1 : stringPool.Add(value));
        }

        public static T[] ReadArray<T>(this IByteReader ba, IList<string> stringPool)
        {
            var count = ba.ReadInt();
            if (count < 0)
                return null;
            var reader = Get(typeof(T));
            if (reader == null)
                throw new Exception($"no reader of {typeof(T)}");
            var array = new T[count];
            for (int i = 0; i < count; i++)
                array[i] = (T) reader.ReadObject(ba, stringPool);
            return array;
        }

        public static void WriteArray<T>(this ByteArray ba, T[] array, ValuePool<string> stringPool)
        {
            if (array == null)
            {
                ba.WriteInt(-1);
                return;
            }
            ba.WriteInt(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                object item = array[i];
                switch (item)
                {
                    case string s: WriteString(ba, s, stringPool); break;
                    case int n: ba.WriteInt(n); break;
                    default:
                        if (item == null && typeof(T) == typeof(string))
                        {
                            WriteString(ba, null, stringPool);
                            break;
                        }
                        throw new Exception($"no writer of {typeof(T)}");
                }
            }
        }

        public static Vector2 ReadVec2(this IByteReader ba)
        {
            return new Vector2(ba.ReadFloat(), ba.ReadFloat());
        }

        public static Vector3 ReadVec3(this IByteReader ba)
        {
            return new Vector3(ba.ReadFloat(), ba.ReadFloat(), ba.ReadFloat());
        }

        public static Vector4 ReadVec4(this IByteReader ba)
        {
            return new Vector4(ba.ReadFloat(), ba.ReadFloat(), ba.ReadFloat(), ba.ReadFloat());
        }

        public static Rect ReadRect(this IByteReader ba)
        {
            return new Rect(ba.ReadFloat(), ba.ReadFloat(), ba.ReadFloat(), ba.ReadFloat());
        }

        public static Color ReadColor(this IByteReader ba)
        {
            return new Color(ba.ReadFloat(), ba.ReadFloat(), ba.ReadFloat(), ba.ReadFloat());
        }

        public static void WriteVec2(this ByteArray ba, Vector2 v)
        {
            ba.WriteFloat(v.x);
            ba.WriteFloat(v.y);
        }

        public static void WriteVec3(this ByteArray ba, Vector3 v)
        {
            ba.WriteFloat(v.x);
            ba.WriteFloat(v.y);
            ba.WriteFloat(v.z);
        }

        public static void WriteVec4(this ByteArray ba, Vector4 v)
        {
            ba.WriteFloat(v.x);
            ba.WriteFloat(v.y);
            ba.WriteFloat(v.z);
            ba.WriteFloat(v.w);
        }

        public static void WriteRect(this ByteArray ba, Rect r)
        {
            ba.WriteFloat(r.x);
            ba.WriteFloat(r.y);
            ba.WriteFloat(r.width);
            ba.WriteFloat(r.height);
        }

        public static void WriteColor(this ByteArray ba, Color c)
        {
            ba.WriteFloat(c.r);
            ba.WriteFloat(c.g);
            ba.WriteFloat(c.b);
            ba.WriteFloat(c.a);
        }

        /// <summary>
        /// zlib stream of the bytes; level -1 is the default, 0 stores, 1-3 is fast, 9 smallest.
        /// </summary>
        public static byte[] Zip(byte[] bytes, int level = -1)
        {
            var compression = level < 0 ? CompressionLevel.Optimal
                : level == 0 ? CompressionLevel.NoCompression
                : level <= 3 ? CompressionLevel.Fastest
                : level >= 9 ? CompressionLevel.SmallestSize
                : CompressionLevel.Optimal;
            using (var output = new MemoryStream())
            {
                using (var zip = new ZLibStream(output, compression, true))
                    zip.Write(bytes, 0, bytes.Length);
                return output.ToArray();
            }
        }

        /// <summary>The inverse of Zip.</summary>
        public static byte[] UnZip(byte[] bytes)
        {
            using (var input = new MemoryStream(bytes))
            using (var zip = new ZLibStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                zip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
