// xLua stand-in: CopyByValue, which copies primitive fields into and out of the raw buffer of a
// by-value userdata (the generated PackUnpack builds whole structs on it, field by field).
using System;

namespace XLua
{
    public class CopyByValue
    {
        public static readonly CopyByValue instance = new CopyByValue();

        static unsafe bool pack<T>(IntPtr buff, int offset, T field) where T : unmanaged
        {
            *(T*)((byte*)buff + offset) = field;
            return true;
        }

        static unsafe bool unpack<T>(IntPtr buff, int offset, out T field) where T : unmanaged
        {
            field = *(T*)((byte*)buff + offset);
            return true;
        }

        /// <summary>
        /// Only int, uint, float, long and double have Pack and UnPack in this stub; xLua's
        /// CopyByValue also has overloads for other primitives such as byte and short.
        /// </summary>
        public bool Pack(IntPtr buff, int offset, int field) { return pack(buff, offset, field); }
        public bool UnPack(IntPtr buff, int offset, out int field) { return unpack(buff, offset, out field); }
        public bool Pack(IntPtr buff, int offset, uint field) { return pack(buff, offset, field); }
        public bool UnPack(IntPtr buff, int offset, out uint field) { return unpack(buff, offset, out field); }
        public bool Pack(IntPtr buff, int offset, float field) { return pack(buff, offset, field); }
        public bool UnPack(IntPtr buff, int offset, out float field) { return unpack(buff, offset, out field); }
        public bool Pack(IntPtr buff, int offset, long field) { return pack(buff, offset, field); }
        public bool UnPack(IntPtr buff, int offset, out long field) { return unpack(buff, offset, out field); }
        public bool Pack(IntPtr buff, int offset, double field) { return pack(buff, offset, field); }
        public bool UnPack(IntPtr buff, int offset, out double field) { return unpack(buff, offset, out field); }
    }
}
