/*
 * Exposes a native word-pool matcher to Lua through static methods that all act on one shared
 * instance. Load resolves a language asset through AssetDB, has the native side read it from
 * resources or from a persistent file, and stores the returned handle. Find, Censor, Exclude and
 * SetMode encode their argument as UTF-8 and pass the byte buffer to native code. They log an
 * error when nothing has been loaded and silently do nothing when the handle is zero. Reset or
 * Dispose releases the handle and clears the shared instance.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using pure.assetdb;
using pure.lua;
using pure.utils.debug;
using XLua;

namespace pure.cpp
{
    [LuaNameSpace]
    [LuaCallCSharp]
    public class CppSensitive : IDisposable
    {
        /// <summary>
        /// Named integer values for the argument of SetMode.
        /// </summary>
        public const int MAX = 1, MIN = 2;
        private static CppSensitive s_instance;
        private bool _disposed;
        private IntPtr _ptr;
        
        private string _file;
        private bool _uncompress;

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr sensitive_read_file(string file, bool uncompress);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr sensitive_read_asset(string dir, string file, bool uncompress);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void sensitive_exclude(IntPtr ptr, ref byte content, int size);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool sensitive_find(IntPtr ptr, ref byte content, int size);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void sensitive_censor(IntPtr ptr, ref byte content, ref int size);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool sensitive_setmode(IntPtr ptr, int mode);

        [DllImport("gamecppDll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool sensitive_dispose(IntPtr ptr);

        [LuaNameSpace]
        public static bool Find(string str)
        {
            if (s_instance is null)
            {
                GlobalLogger.Error("CppSensitive instance is null");
                return false;
            }

            if (s_instance._ptr == IntPtr.Zero)
                return false;
            var buf = Encoding.UTF8.GetBytes(str);
            if (buf.Length == 0)
                return false;
            var size = buf.Length;
            // Passing ref to the first element gives native code the address of the whole array,
            // so it can see all size bytes. Empty strings return early because buf[0] would not
            // exist.
            return sensitive_find(s_instance._ptr, ref buf[0], size);
        }

        [LuaNameSpace]
        public static string Censor(string str)
        {
            if (s_instance is null)
            {
                GlobalLogger.Error("CppSensitive instance is null");
                return str;
            }


            if (s_instance._ptr == IntPtr.Zero)
                return str;
            var buf = Encoding.UTF8.GetBytes(str);
            if (buf.Length == 0)
                return string.Empty;
            var size = buf.Length;
            // The native censor works on the buffer in place and writes a length back through
            // size, so only that many bytes are decoded into the returned string.
            sensitive_censor(s_instance._ptr, ref buf[0], ref size);
            str = Encoding.UTF8.GetString(buf, 0, size);
            return str;
        }

        [LuaNameSpace]
        public static void Exclude(string str)
        {
            if (s_instance is null)
            {
                GlobalLogger.Error("CppSensitive instance is null");
                return;
            }

            if (s_instance._ptr == IntPtr.Zero)
                return;
            var buf = Encoding.UTF8.GetBytes(str);
            if (buf.Length == 0)
                return;
            var size = buf.Length;
            sensitive_exclude(s_instance._ptr, ref buf[0], size);
        }

        [LuaNameSpace]
        public static void SetMode(int mode)
        {
            if (s_instance is null)
            {
                GlobalLogger.Error("CppSensitive instance is null");
                return;
            }

            if (s_instance._ptr == IntPtr.Zero)
                return;
            sensitive_setmode(s_instance._ptr, mode);
        }

        private static void read_asset_lang(string file, bool uncompress)
        {
            var id = Asset_Lang.FileToID(file);
            var langAsset = AssetDB.instance.SelectOne<Asset_Lang>(AssetType.Lang, id);
            if (langAsset is null)
            {
                GlobalLogger.Error($"CppSensitive Lang Asset lost: {file}");
                // A missing asset still installs an instance with a zero handle and an empty file
                // name. Later calls then skip native work without logging, and a Load of any
                // non-empty name replaces it.
                s_instance = new CppSensitive {_ptr = IntPtr.Zero, _file = string.Empty, _uncompress = false};
                return;
            }

            // Resources storage reads by the asset's location and id, while persistent storage
            // reads the joined path. A zero handle from either one throws, and so does any other
            // storage kind.
            if (langAsset.storge == AssetStorge.Resources)
            {
                var ptr = sensitive_read_asset(langAsset.Location(), id, uncompress);
                if (ptr != IntPtr.Zero)
                {
                    s_instance = new CppSensitive {_ptr = ptr, _file = file, _uncompress = uncompress};
                    return;
                }

                throw new Exception($"word pool {file} not exist");
            }

            if (langAsset.storge == AssetStorge.Persist)
            {
                var ptr = sensitive_read_file(langAsset.Location() + id, uncompress);
                if (ptr != IntPtr.Zero)
                {
                    s_instance = new CppSensitive {_ptr = ptr, _file = file, _uncompress = uncompress};
                    return;
                }

                throw new Exception($"word pool {file} not exist");
            }

            throw new Exception($"asset.storage {langAsset.storge} not supported");
        }

        
        [LuaNameSpace]
        public static void Load(string file, bool uncompress)
        {
            if (s_instance is not null)
            {
                // Reloading the same file with the same flag does nothing. Otherwise the old
                // handle is disposed before the new one is read.
                if (s_instance._file == file && s_instance._uncompress == uncompress)
                    return;
                s_instance.Dispose();
                s_instance = null;
            }
            
            read_asset_lang(file, uncompress);
        }
        
        [LuaNameSpace]
        public static void Reset()
        {
            if (s_instance is not null)
            {
                s_instance.Dispose();
                s_instance = null;
            }
        }

        private void do_dispose()
        {
            // The _disposed flag makes the release happen once even if both Dispose and the
            // finalizer run. s_instance is cleared only while it still points at this object.
            if (_disposed)
                return;
            _disposed = true;

            if (_ptr != IntPtr.Zero)
            {
                sensitive_dispose(_ptr);
                _ptr = IntPtr.Zero;
            }

            if (s_instance == this)
                s_instance = null;
        }

        ~CppSensitive()
        {
            do_dispose();
        }

        public void Dispose()
        {
            do_dispose();
            GC.SuppressFinalize(this);
        }
    }
}
