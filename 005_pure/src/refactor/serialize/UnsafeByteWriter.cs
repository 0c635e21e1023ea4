/*
 * Writes values into a fixed-size unmanaged buffer supplied by the caller, moving a position
 * forward and throwing ArgumentOutOfRangeException instead of writing past the end. Values are
 * copied as their raw bytes in the machine's native byte order. The writer never allocates or
 * frees the buffer, so the memory must outlive it.
 */
using System;

namespace pure.refactor.serialize{

    /// <summary>
    /// Being a struct, each copy has its own _position; writes through a copy do not move the
    /// original forward.
    /// </summary>
    public struct UnsafeByteWriter
    {
        [NonSerialized]
        private int    _position;
        readonly int   _end;
        [NonSerialized]
        readonly unsafe byte* _buffer;
        /// <summary>
        /// Copies 16 bytes per loop step as four int moves, then the rest by its 8, 4, 2 and 1
        /// bits; e.g. len 23 is one 16-byte step and then 4+2+1. A len of zero or less copies
        /// nothing.
        /// </summary>
        public unsafe static void memcpy( byte* src, byte* dst, int len)
         {
            if (len >= 16)
            {
                do
                {
                    *(int*)dst = *(int*)src;
                    *(int*)(dst + 4) = *(int*)(src + 4);
                    *(int*)(dst + 8) = *(int*)(src + 8);
                    *(int*)(dst + 12) = *(int*)(src + 12);
                    dst += 16;
                    src += 16;
                }
                while ((len -= 16) >= 16);
            }
            if (len <= 0)
                return;
            if ((len & 8) != 0)
            {
                *(int*)dst = *(int*)src;
                *(int*)(dst + 4) = *(int*)(src + 4);
                dst += 8;
                src += 8;
            }
            if ((len & 4) != 0)
            {
                *(int*)dst = *(int*)src;
                dst += 4;
                src += 4;
            }
            if ((len & 2) != 0)
            {
                *(short*)dst = *(short*)src;
                dst += 2;
                src += 2;
            }
            if ((len & 1) == 0)
                return;
            *dst = *src;
        }




        /// <summary>
        /// Bytes still free between the position and the end.
        /// </summary>
        public long byteAvailable
        {
            get
            {
                return _end - _position;
            }
        }

        public int Length
        {
            get
            {
                return _position;
            }
        }
        public unsafe byte* buffer
        {
            get {
                return _buffer;
            }
        }
        public unsafe UnsafeByteWriter( byte* ptr , int size ) {
            _buffer   = ptr;
            _position   = 0;
            _end        = size;
        }

        public unsafe void WriteByte(byte value) {
            write_byte((byte*)&value , 1);
        }

        public unsafe void WriteInt(int value) {
            write_byte((byte*)&value , 4);
        }

        /// <summary>
        /// A bool takes one byte, 1 or 0.
        /// </summary>
        public unsafe void WriteBool(bool value) {
            byte    v   = (byte)(value?1:0);
            write_byte((byte*)&v , 1);
        }

        public unsafe void WriteShort(short value) {
            write_byte((byte*)&value , 2);
        }

        public unsafe void WriteFloat(float value) {
            write_byte((byte*)&value , 4);
        }
        
        public unsafe void WriteLong(long value) {
            write_byte((byte*)&value , 8);
        }
        
        public unsafe void WriteDouble(double value) {
            write_byte((byte*)&value , 8);
        }

        /// <summary>
        /// Appends only the bytes written so far into block, its Length, not its whole capacity.
        /// </summary>
        public unsafe void WriteBlock(UnsafeByteWriter block) {
            write_byte( block._buffer , block._position);
        }
        
        public unsafe void WriteInts(int* buf , int size) {
            write_byte( (byte*)buf , size * 4);
        }

        public unsafe void WriteBytes(byte* buf , int size) {
            write_byte(buf , size);
        }

        
        private unsafe void write_byte( byte* buf , int size ) {
            // Checked before copying, so a failed write leaves the buffer and the position
            // unchanged; e.g. at position 10 with end 12, a 4-byte write throws.
            if (_position + size > _end) {
                var msg = string.Format("p:{0} , size:{1}, end:{2}"  , _position , size , _end);
                throw new System.ArgumentOutOfRangeException("size" , msg);
            }
            var p = (_buffer + _position);
            memcpy(buf , p , size);
            _position += size;
        }


        /// <summary>
        /// False for default(UnsafeByteWriter) or a writer made with a null pointer.
        /// </summary>
        public static unsafe implicit operator bool (UnsafeByteWriter v) {
            return v._buffer != null;
        }
    }
}
