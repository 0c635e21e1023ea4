using System;
using System.Globalization;

namespace pure.utils.mathTools
{
    /// <summary>
    /// A 128-bit content hash (an MD5 digest, or an asset guid) held as four uints m0..m3. Made from the
    /// 16 digest bytes (part i is bytes 4i..4i+3, little-endian); its text is those 16 bytes as 32
    /// lower-case hex digits, the usual form of an MD5, and Parse reads that text back. Zero is
    /// the empty hash.
    /// </summary>
    [Serializable]
    public struct HashCode : IEquatable<HashCode>
    {
        public uint m0;
        public uint m1;
        public uint m2;
        public uint m3;

        public static readonly HashCode Zero = new HashCode();

        public HashCode(uint m0, uint m1, uint m2, uint m3)
        {
            this.m0 = m0;
            this.m1 = m1;
            this.m2 = m2;
            this.m3 = m3;
        }

        public HashCode(byte[] bytes)
        {
            if (bytes == null || bytes.Length != 16)
                throw new ArgumentException("a hash needs 16 bytes");
            m0 = BitConverter.ToUInt32(bytes, 0);
            m1 = BitConverter.ToUInt32(bytes, 4);
            m2 = BitConverter.ToUInt32(bytes, 8);
            m3 = BitConverter.ToUInt32(bytes, 12);
            if (!BitConverter.IsLittleEndian)
            {
                m0 = Swap(m0);
                m1 = Swap(m1);
                m2 = Swap(m2);
                m3 = Swap(m3);
            }
        }

        public uint this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return m0;
                    case 1: return m1;
                    case 2: return m2;
                    case 3: return m3;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public bool Empty()
        {
            return m0 == 0 && m1 == 0 && m2 == 0 && m3 == 0;
        }

        /// <summary>The low 64 bits (m1 high, m0 low), e.g. an instance id carried in a hash.</summary>
        public long ToLong()
        {
            return (long) (((ulong) m1 << 32) | m0);
        }

        public static implicit operator HashCode(byte[] bytes)
        {
            return new HashCode(bytes);
        }

        /// <summary>
        /// Reads the 32 hex digits written by ToString (either case).
        /// </summary>
        public static HashCode Parse(string text)
        {
            if (text == null) throw new ArgumentNullException("text");
            if (text.Length != 32) throw new FormatException($"hash '{text}' is not 32 hex digits");
            var bytes = new byte[16];
            for (var i = 0; i < 16; i++)
            {
                bytes[i] = byte.Parse(text.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            }

            return new HashCode(bytes);
        }

        public override string ToString()
        {
            var chars = new char[32];
            for (var i = 0; i < 4; i++)
            {
                var v = this[i];
                for (var j = 0; j < 4; j++)
                {
                    var by = (v >> (j * 8)) & 0xff;
                    chars[i * 8 + j * 2] = Hex(by >> 4);
                    chars[i * 8 + j * 2 + 1] = Hex(by & 0xf);
                }
            }

            return new string(chars);
        }

        private static char Hex(uint v)
        {
            return (char) (v < 10 ? '0' + v : 'a' + v - 10);
        }

        private static uint Swap(uint v)
        {
            return (v >> 24) | ((v >> 8) & 0xff00) | ((v << 8) & 0xff0000) | (v << 24);
        }

        public bool Equals(HashCode other)
        {
            return m0 == other.m0 && m1 == other.m1 && m2 == other.m2 && m3 == other.m3;
        }

        public override bool Equals(object obj)
        {
            return obj is HashCode && Equals((HashCode) obj);
        }

        public override int GetHashCode()
        {
            return (int) (m0 ^ (m1 * 397) ^ (m2 * 7919) ^ (m3 * 104729));
        }

        public static bool operator ==(HashCode lhs, HashCode rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(HashCode lhs, HashCode rhs)
        {
            return !lhs.Equals(rhs);
        }
    }
}
