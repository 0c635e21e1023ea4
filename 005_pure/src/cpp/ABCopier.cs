/*
 * Wraps a native copier object that the gamecppDll library creates from a source and a destination
 * directory, and polls native getters for its completion flag, error code and progress. The handle
 * lives in a single pointer. Every getter throws "copy lost" when that pointer is zero or when the
 * native call returns anything other than -1. Dispose or the finalizer releases the handle once.
 */
using System;
using System.Runtime.InteropServices;
using pure.utils.fileTools;

namespace pure.cpp
{
    public class ABCopier : IDisposable
    {
        public enum ErrCode
        {
            None = -1,
            NoSpace = 100,
            SourceLost = 101,
            NotWritable = 102,
            ReadCrupt = 103
        }

        /// <summary>
        /// Native calls return this value on success, and ErrCode.None uses the same value to mean
        /// no error.
        /// </summary>
        private const int NONE_ERR = -1;

        private IntPtr _ptr;

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr cpp_create_copier(string src, string dst);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int cpp_delete_copier(IntPtr ptr);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int cpp_get_progress(IntPtr ptr, ref int done, ref int total);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int cpp_get_error_code(IntPtr ptr, ref int err);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int cpp_get_done(IntPtr ptr, ref int d);

        public bool done
        {
            get
            {
                var d = 0;
                if (_ptr == IntPtr.Zero || cpp_get_done(_ptr, ref d) != NONE_ERR) throw new Exception("copy lost");
                return d == 1;
            }
        }

        public ErrCode error
        {
            get
            {
                var err = NONE_ERR;
                if (_ptr == IntPtr.Zero || cpp_get_error_code(_ptr, ref err) != NONE_ERR) throw new Exception("copy lost");
                return (ErrCode)err;
            }
        }

        public void GetProgress(ref int moved, ref int total)
        {
            if (_ptr == IntPtr.Zero || cpp_get_progress(_ptr, ref moved, ref total) != NONE_ERR)
                throw new Exception("copy lost");
            // Clamps total to at least 1 so that a ratio of moved over total never divides by
            // zero; a reported 0 becomes 1.
            if (total < 1)
                total = 1;
        }

        public ABCopier() : this(FileTools.streamAssetAssetsPath, FileTools.persistentCachePath)
        {
        }

        public ABCopier(string src, string dst)
        {
            // Both paths get a trailing slash before they cross to native code, so "a/b" becomes
            // "a/b/" while "a/b/" is left as is.
            if (!src.EndsWith("/"))
                src += "/";
            if (!dst.EndsWith("/")) 
                dst += "/";
            _ptr = cpp_create_copier(src, dst);
        }

        ~ABCopier()
        {
            do_dispose();
        }

        public void Dispose()
        {
            do_dispose();
            GC.SuppressFinalize(this);
        }

        private void do_dispose()
        {
            // The field is cleared before the native delete runs, so a repeated Dispose finds zero
            // and skips the delete.
            var ptr = _ptr;
            _ptr = IntPtr.Zero;
            if (ptr != IntPtr.Zero)
                cpp_delete_copier(ptr);
        }
    }
}
