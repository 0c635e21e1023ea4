/*
 * Managed wrappers over gamecppDll functions that read whole files or assets into byte arrays,
 * read page blocks into caller buffers, run the native Decrupt routine over a buffer, and copy
 * streamed files to persistent storage. Whole reads share one pattern: the native call returns an
 * unmanaged pointer and writes the length through a ref size. A negative size means failure. On
 * success the bytes are copied into a new managed array and the pointer is freed with
 * Marshal.FreeHGlobal. Block reads pass a PageInfo by ref and learn the outcome from the size
 * written back into it.
 */
using System;
using System.Runtime.InteropServices;
using pure.utils.debug;

namespace pure.cpp
{
    public static class CppFileTools
    {
        #region 原始二进制文件读取

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr cpp_read_asset(string dir, string file, ref int size, int crupt);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void cpp_read_asset_block(string dir, string file, ref PageInfo info,
            byte* buffer);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr cpp_read_uncompress_asset(string dir, string file, ref int size);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr cpp_read_file(string file, ref int size, int crupt);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr cpp_read_uncompress_file(string file, ref int size);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe void cpp_read_file_block(string file, ref PageInfo info, byte* to);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int cpp_decrupt_buffer(byte* buf, byte seed, int size);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool cpp_copy_stream_persistent(string src, string dst, string file);

        /// <summary>
        /// On failure, logs the full path and the default text encoding, then returns false with
        /// null bytes. The read mode is passed to native code as its integer value, Lazy when
        /// omitted.
        /// </summary>
        public static bool ReadAsset(
            string dir,
            string file,
            out byte[] bytes,
            CppFileReadMode mode = CppFileReadMode.Lazy
        )
        {
            if (!dir.EndsWith("/"))
                dir += "/";
            var size = 0;
            var ptr = cpp_read_asset(dir, file, ref size, (int)mode);
            if (size < 0)
            {
                GlobalLogger.Error($"read asset {dir + file} encoding[{System.Text.Encoding.Default}] error");
                bytes = null;
                return false;
            }

            bytes = new byte[size];
            Marshal.Copy(ptr, bytes, 0, size);
            Marshal.FreeHGlobal(ptr);
            return true;
        }

        public static unsafe void ReadAssetBlock(
            string dir,
            string file,
            PageInfo info,
            byte* buffer)
        {
            if (!dir.EndsWith("/"))
                dir += "/";
            // A copy is passed by ref so the native call can write its results into it while the
            // caller's PageInfo stays as given. The original offset and size still appear in the
            // error text.
            var nfo = info;
            cpp_read_asset_block(dir, file, ref nfo, buffer);
            var size = nfo.size;
            // A written-back size of -1 is reported as out of range, with the copy's offset
            // printed as the total. A size of 0 is reported as a missing file.
            if (size == -1)
                throw new Exception($"file:{file} out of range, offset:{info.offset}, size:{info.size}, total:{nfo.offset}");
            if (size == 0)
                throw new Exception($"file:{file} not exist");
        }

        public static bool ReadUnCompressAsset(string dir, string file, out byte[] bytes)
        {
            if (!dir.EndsWith("/"))
                dir += "/";
            var size = 0;
            var ptr = cpp_read_uncompress_asset(dir, file, ref size);
            if (size < 0)
            {
                bytes = null;
                return false;
            }

            bytes = new byte[size];
            Marshal.Copy(ptr, bytes, 0, size);
            Marshal.FreeHGlobal(ptr);
            return true;
        }

        /// <summary>
        /// Appends a slash to dir when it is missing and joins it with file, so ("data", "a.bin")
        /// reads "data/a.bin".
        /// </summary>
        public static bool ReadFile(string dir, string file, out byte[] bytes, CppFileReadMode mode)
        {
            if (!dir.EndsWith("/"))
                dir += "/";
            var path = dir + file;
            return ReadFile(path, out bytes, mode);
        }

        public static bool ReadFile(string file, out byte[] bytes, CppFileReadMode mode)
        {
            var size = 0;
            var ptr = cpp_read_file(file, ref size, (int)mode);
            if (size < 0)
            {
                bytes = null;
                return false;
            }

            bytes = new byte[size];
            Marshal.Copy(ptr, bytes, 0, size);
            Marshal.FreeHGlobal(ptr);
            return true;
        }

        public static bool ReadUnCompressFile(string dir, string file, out byte[] bytes)
        {
            if (!dir.EndsWith("/"))
                dir += "/";
            file = dir + file;
            var size = 0;
            var ptr = cpp_read_uncompress_file(file, ref size);
            if (size < 0)
            {
                bytes = null;
                return false;
            }

            bytes = new byte[size];
            Marshal.Copy(ptr, bytes, 0, size);
            Marshal.FreeHGlobal(ptr);
            return true;
        }

        /// <summary>
        /// Unlike ReadAssetBlock, this returns the size written back by the native call without
        /// checking it, leaving the caller to interpret the value.
        /// </summary>
        public static unsafe int ReadFileBlock(string dir, string file, PageInfo info, byte* to)
        {
            if (!dir.EndsWith("/"))
                dir += "/";
            file = dir + file;
            var nfo = info;
            cpp_read_file_block(file, ref nfo, to);
            return nfo.size;
        }

        public static unsafe void DecruptBuffer(byte* buf, byte seed, int size)
        {
            cpp_decrupt_buffer(buf, seed, size);
        }

        /// <summary>
        /// Pins the managed array with fixed so the native routine gets a stable pointer for the
        /// duration of the call. size is passed as given, not taken from buf.Length.
        /// </summary>
        public static unsafe void DecruptBuffer(byte[] buf, byte seed, int size)
        {
            fixed (byte* ptr = buf)
            {
                cpp_decrupt_buffer(ptr, seed, size);
            }
        }

        public static bool CopyStreamToPersistent(string src, string dst, string file)
        {
            return cpp_copy_stream_persistent(src, dst, file);
        }

        #endregion

        #region 分页信息

        /// <summary>
        /// Sequential layout keeps the field order fixed in memory, because the struct is marshaled
        /// by ref to native calls.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PageInfo
        {
            public int offset;
            public int size;
            public CppFileReadMode mode;
            public int mask;

            public override string ToString()
            {
                return $"fpage o:{offset}, s:{size}";
            }
        }

        #endregion
    }
}
