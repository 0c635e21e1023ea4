// xLua stand-in: LuaDLL.Lua, the Lua C API as the generated wraps call it. The lua_*/luaL_* calls go
// straight to KeraLua's native Lua 5.4 library (lua54); the xlua_* helpers that vanilla Lua lacks
// are written here in C# over that API.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    public static class LuaIndexes
    {
        public const int LUA_REGISTRYINDEX = -1000000 - 1000;
    }
}

namespace XLua.LuaDLL
{
    using XLua;

    public delegate int lua_CSFunction(RealStatePtr L);

    public static class Lua
    {
        const string LUADLL = "lua54";
        const CallingConvention CC = CallingConvention.Cdecl;

        /// <summary>What luaL_error returns: the C# function's result that tells the caller
        /// (the thunk below) that an error message waits on top of the stack.</summary>
        internal const int ERROR_RESULT = -0x4C554145;
        internal const int LUA_MULTRET = -1;
        const int LUA_RIDX_MAINTHREAD = 1;

        [DllImport(LUADLL, CallingConvention = CC)] public static extern int lua_gettop(IntPtr L);
        [DllImport(LUADLL, CallingConvention = CC)] public static extern void lua_settop(IntPtr L, int newTop);
        [DllImport(LUADLL, CallingConvention = CC)] public static extern void lua_pushvalue(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] static extern void lua_rotate(IntPtr L, int idx, int n);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern int lua_absindex(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC, EntryPoint = "lua_type")] static extern int lua_type_(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern void lua_pushnil(IntPtr L);
        [DllImport(LUADLL, CallingConvention = CC)] public static extern void lua_pushnumber(IntPtr L, double number);
        [DllImport(LUADLL, CallingConvention = CC)] static extern void lua_pushinteger(IntPtr L, long n);
        [DllImport(LUADLL, CallingConvention = CC, EntryPoint = "lua_pushboolean")] static extern void lua_pushboolean_(IntPtr L, int b);
        [DllImport(LUADLL, CallingConvention = CC)] static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);
        [DllImport(LUADLL, CallingConvention = CC)] static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
        [DllImport(LUADLL, CallingConvention = CC)] static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(LUADLL, CallingConvention = CC)] static extern long lua_tointegerx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(LUADLL, CallingConvention = CC, EntryPoint = "lua_toboolean")] static extern int lua_toboolean_(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
        [DllImport(LUADLL, CallingConvention = CC)] public static extern IntPtr lua_touserdata(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern IntPtr lua_tothread(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern IntPtr lua_topointer(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern int lua_rawequal(IntPtr L, int idx1, int idx2);
        [DllImport(LUADLL, CallingConvention = CC, EntryPoint = "lua_isinteger")] static extern int lua_isinteger_(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern int lua_rawget(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern int lua_rawgeti(IntPtr L, int idx, long n);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern void lua_rawset(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern void lua_rawseti(IntPtr L, int idx, long n);
        [DllImport(LUADLL, CallingConvention = CC)] static extern ulong lua_rawlen(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] static extern int lua_getfield(IntPtr L, int idx, string k);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern void lua_createtable(IntPtr L, int narr, int nrec);
        [DllImport(LUADLL, CallingConvention = CC)] static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuvalue);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern int lua_getmetatable(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern int lua_setmetatable(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] static extern int lua_getiuservalue(IntPtr L, int idx, int n);
        [DllImport(LUADLL, CallingConvention = CC)] static extern int lua_setiuservalue(IntPtr L, int idx, int n);
        [DllImport(LUADLL, CallingConvention = CC)] static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
        [DllImport(LUADLL, CallingConvention = CC)] internal static extern int lua_next(IntPtr L, int idx);
        [DllImport(LUADLL, CallingConvention = CC)] static extern IntPtr lua_setupvalue(IntPtr L, int funcindex, int n);
        [DllImport(LUADLL, CallingConvention = CC)] public static extern int luaL_ref(IntPtr L, int t);
        [DllImport(LUADLL, CallingConvention = CC)] static extern void luaL_unref(IntPtr L, int t, int reference);
        [DllImport(LUADLL, CallingConvention = CC)] static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr size, string name, string mode);
        [DllImport(LUADLL, CallingConvention = CC, EntryPoint = "luaL_loadbufferx")] static extern unsafe int luaL_loadbufferx_ptr(IntPtr L, byte* buff, UIntPtr size, string name, string mode);

        public static LuaTypes lua_type(IntPtr L, int idx)
        {
            return (LuaTypes)lua_type_(L, idx);
        }

        public static void lua_pop(IntPtr L, int n)
        {
            lua_settop(L, -n - 1);
        }

        public static void lua_remove(IntPtr L, int idx)
        {
            lua_rotate(L, idx, -1);
            lua_pop(L, 1);
        }

        internal static void lua_insert(IntPtr L, int idx)
        {
            lua_rotate(L, idx, 1);
        }

        public static bool lua_isnil(IntPtr L, int idx)
        {
            return lua_type(L, idx) == LuaTypes.LUA_TNIL;
        }

        public static bool lua_isfunction(IntPtr L, int idx)
        {
            return lua_type(L, idx) == LuaTypes.LUA_TFUNCTION;
        }

        public static bool lua_isint64(IntPtr L, int idx)
        {
            return lua_isinteger_(L, idx) != 0;
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            lua_pushboolean_(L, value ? 1 : 0);
        }

        public static bool lua_toboolean(IntPtr L, int idx)
        {
            return lua_toboolean_(L, idx) != 0;
        }

        public static double lua_tonumber(IntPtr L, int idx)
        {
            return lua_tonumberx(L, idx, IntPtr.Zero);
        }

        public static void lua_pushint64(IntPtr L, long n)
        {
            lua_pushinteger(L, n);
        }

        /// <summary>Integers come as they are, floats are truncated.</summary>
        public static long lua_toint64(IntPtr L, int idx)
        {
            if (lua_isinteger_(L, idx) != 0) return lua_tointegerx(L, idx, IntPtr.Zero);
            return (long)lua_tonumberx(L, idx, IntPtr.Zero);
        }

        public static void xlua_pushinteger(IntPtr L, int n)
        {
            lua_pushinteger(L, n);
        }

        public static int xlua_tointeger(IntPtr L, int idx)
        {
            return (int)lua_toint64(L, idx);
        }

        /// <summary>A null string is pushed as nil.</summary>
        public static void lua_pushstring(IntPtr L, string str)
        {
            if (str == null)
            {
                lua_pushnil(L);
                return;
            }
            var bytes = Encoding.UTF8.GetBytes(str);
            lua_pushlstring(L, bytes, (UIntPtr)bytes.Length);
        }

        /// <summary>The bytes as a Lua string; null is pushed as nil.</summary>
        public static void lua_pushstring(IntPtr L, byte[] str)
        {
            if (str == null)
                lua_pushnil(L);
            else
                lua_pushlstring(L, str, (UIntPtr)str.Length);
        }

        public static void xlua_pushasciistring(IntPtr L, string str)
        {
            lua_pushstring(L, str);
        }

        /// <summary>Strings and numbers give their text; any other value gives null.</summary>
        public static string lua_tostring(IntPtr L, int idx)
        {
            var bytes = lua_tobytes(L, idx);
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        public static byte[] lua_tobytes(IntPtr L, int idx)
        {
            var t = lua_type(L, idx);
            if (t != LuaTypes.LUA_TSTRING && t != LuaTypes.LUA_TNUMBER) return null;
            // lua_tolstring turns a number slot into a string in place, so a number is read from a copy.
            bool copy = t == LuaTypes.LUA_TNUMBER;
            if (copy) lua_pushvalue(L, idx);
            UIntPtr len;
            IntPtr p = lua_tolstring(L, copy ? -1 : idx, out len);
            var bytes = new byte[(int)len];
            Marshal.Copy(p, bytes, 0, bytes.Length);
            if (copy) lua_pop(L, 1);
            return bytes;
        }

        public static bool xlua_is_eq_str(IntPtr L, int idx, string str)
        {
            return lua_type(L, idx) == LuaTypes.LUA_TSTRING && lua_tostring(L, idx) == str;
        }

        public static void lua_getref(IntPtr L, int reference)
        {
            lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, reference);
        }

        internal static void lua_unref(IntPtr L, int reference)
        {
            luaL_unref(L, LuaIndexes.LUA_REGISTRYINDEX, reference);
        }

        public static void xlua_rawseti(IntPtr L, int idx, long n)
        {
            lua_rawseti(L, idx, n);
        }

        public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc)
        {
            return lua_pcallk(L, nArgs, nResults, errfunc, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>Pushes the error handler kept under reference and returns its stack index.</summary>
        public static int load_error_func(IntPtr L, int reference)
        {
            lua_getref(L, reference);
            return lua_gettop(L);
        }

        /// <summary>Pushes the error handler, then the function to call; returns the handler's index.</summary>
        public static int pcall_prepare(IntPtr L, int errorFuncRef, int funcRef)
        {
            lua_getref(L, errorFuncRef);
            lua_getref(L, funcRef);
            return lua_gettop(L) - 1;
        }

        /// <summary>Leaves the message on the stack and returns the marker that the calling thunk turns
        /// into a Lua error once it is back in Lua (a longjmp through C# frames is not possible).</summary>
        public static int luaL_error(IntPtr L, string message)
        {
            lua_pushstring(L, message);
            return ERROR_RESULT;
        }

        internal static int xluaL_loadbuffer(IntPtr L, byte[] buff, int size, string name)
        {
            return luaL_loadbufferx(L, buff, (UIntPtr)size, name, null);
        }

        public static unsafe int xluaL_loadbuffer(IntPtr L, byte* buff, int size, string name)
        {
            return luaL_loadbufferx_ptr(L, buff, (UIntPtr)size, name, null);
        }

        internal static void lua_setenv(IntPtr L, int funcIdx)
        {
            lua_setupvalue(L, funcIdx, 1);
        }

        internal static ulong lua_objlen(IntPtr L, int idx)
        {
            return lua_rawlen(L, idx);
        }

        internal static IntPtr lua_mainthread(IntPtr L)
        {
            lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, LUA_RIDX_MAINTHREAD);
            IntPtr main = lua_tothread(L, -1);
            lua_pop(L, 1);
            return main;
        }

        internal static void lua_getregistryfield(IntPtr L, string key)
        {
            lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, key);
        }

        /// <summary>t[k] with t at idx and k on top, run protected (metamethods may raise). On success
        /// the value replaces the key and 0 is returned; on failure the error message replaces it.</summary>
        public static int xlua_pgettable(IntPtr L, int idx)
        {
            idx = lua_absindex(L, idx);
            lua_getregistryfield(L, "xlua_gettable");
            lua_pushvalue(L, idx);
            lua_pushvalue(L, -3);
            int r = lua_pcall(L, 2, 1, 0);
            lua_remove(L, -2);
            return r;
        }

        /// <summary>t[k] = v with t at idx, k and v on top, run protected; pops k and v (leaving the
        /// error message on failure).</summary>
        public static int xlua_psettable(IntPtr L, int idx)
        {
            idx = lua_absindex(L, idx);
            lua_getregistryfield(L, "xlua_settable");
            lua_pushvalue(L, idx);
            lua_pushvalue(L, -4);
            lua_pushvalue(L, -4);
            int r = lua_pcall(L, 3, 0, 0);
            if (r == 0)
            {
                lua_pop(L, 2);
            }
            else
            {
                lua_rotate(L, -3, 1);
                lua_pop(L, 2);
            }
            return r;
        }

        /// <summary>Pushes cache[key] from the table under cacheRef and returns 1 if it is there;
        /// otherwise pushes nothing and returns 0.</summary>
        public static int xlua_tryget_cachedud(IntPtr L, int key, int cacheRef)
        {
            lua_getref(L, cacheRef);
            if (lua_rawgeti(L, -1, key) != (int)LuaTypes.LUA_TNIL)
            {
                lua_remove(L, -2);
                return 1;
            }
            lua_pop(L, 2);
            return 0;
        }

        /// <summary>Pushes a by-value userdata of size bytes with the metatable of type id metaRef and
        /// returns its buffer (the same address lua_touserdata gives). Its one user value marks it as a
        /// struct rather than an object handle.</summary>
        public static IntPtr xlua_pushstruct(IntPtr L, uint size, int metaRef)
        {
            IntPtr buff = lua_newuserdatauv(L, (UIntPtr)size, 1);
            lua_pushboolean(L, true);
            lua_setiuservalue(L, -2, 1);
            lua_getref(L, metaRef);
            lua_setmetatable(L, -2);
            return buff;
        }

        internal static IntPtr xlua_newobjectud(IntPtr L, int index)
        {
            IntPtr buff = lua_newuserdatauv(L, (UIntPtr)4, 0);
            Marshal.WriteInt32(buff, index);
            return buff;
        }

        internal static bool xlua_isstruct(IntPtr L, int idx)
        {
            bool r = lua_getiuservalue(L, idx, 1) != (int)LuaTypes.LUA_TNONE;
            lua_pop(L, 1);
            return r;
        }

        /// <summary>The type id (metatable reference) of the userdata at idx, or -1.</summary>
        public static int xlua_gettypeid(IntPtr L, int idx)
        {
            if (lua_type(L, idx) != LuaTypes.LUA_TUSERDATA || lua_getmetatable(L, idx) == 0) return -1;
            lua_getfield(L, -1, "__typeid");
            int id = lua_isinteger_(L, -1) != 0 ? (int)lua_tointegerx(L, -1, IntPtr.Zero) : -1;
            lua_pop(L, 2);
            return id;
        }

        public static unsafe bool xlua_pack_float2(IntPtr buff, int offset, float f1, float f2)
        {
            float* p = (float*)((byte*)buff + offset);
            p[0] = f1; p[1] = f2;
            return true;
        }

        public static unsafe bool xlua_unpack_float2(IntPtr buff, int offset, out float f1, out float f2)
        {
            float* p = (float*)((byte*)buff + offset);
            f1 = p[0]; f2 = p[1];
            return true;
        }

        public static unsafe bool xlua_pack_float3(IntPtr buff, int offset, float f1, float f2, float f3)
        {
            float* p = (float*)((byte*)buff + offset);
            p[0] = f1; p[1] = f2; p[2] = f3;
            return true;
        }

        public static unsafe bool xlua_unpack_float3(IntPtr buff, int offset, out float f1, out float f2, out float f3)
        {
            float* p = (float*)((byte*)buff + offset);
            f1 = p[0]; f2 = p[1]; f3 = p[2];
            return true;
        }

        public static unsafe bool xlua_pack_float4(IntPtr buff, int offset, float f1, float f2, float f3, float f4)
        {
            float* p = (float*)((byte*)buff + offset);
            p[0] = f1; p[1] = f2; p[2] = f3; p[3] = f4;
            return true;
        }

        public static unsafe bool xlua_unpack_float4(IntPtr buff, int offset, out float f1, out float f2, out float f3, out float f4)
        {
            float* p = (float*)((byte*)buff + offset);
            f1 = p[0]; f2 = p[1]; f3 = p[2]; f4 = p[3];
            return true;
        }

        // ---- C# functions as Lua functions ----

        /// <summary>Native entry points, one per C# function; the static table keeps the delegates
        /// alive for the native side.</summary>
        static readonly Dictionary<object, IntPtr> s_thunks = new Dictionary<object, IntPtr>();
        static readonly List<KeraLua.LuaFunction> s_alive = new List<KeraLua.LuaFunction>();

        static IntPtr thunk_of(lua_CSFunction f)
        {
            object key = f.Target == null ? (object)f.Method : f;
            lock (s_thunks)
            {
                IntPtr p;
                if (s_thunks.TryGetValue(key, out p)) return p;
                KeraLua.LuaFunction native = l => call_cs(f, l);
                s_alive.Add(native);
                p = Marshal.GetFunctionPointerForDelegate(native);
                s_thunks.Add(key, p);
                return p;
            }
        }

        /// <summary>Runs f; an exception or luaL_error comes back as (marker, message), which the Lua
        /// wrapper around every C# function raises as a Lua error.</summary>
        static int call_cs(lua_CSFunction f, IntPtr L)
        {
            int n;
            try
            {
                n = f(L);
            }
            catch (Exception e)
            {
                lua_pushstring(L, "c# exception:" + e);
                n = ERROR_RESULT;
            }
            if (n != ERROR_RESULT) return n;
            lua_getregistryfield(L, "xlua_error_marker");
            lua_rotate(L, -2, 1);
            return 2;
        }

        /// <summary>Pushes f as a Lua function (the native thunk wrapped by the Lua error check).</summary>
        internal static void lua_pushstdcallcfunction(IntPtr L, lua_CSFunction f)
        {
            lua_getregistryfield(L, "xlua_wrap");
            lua_pushcclosure(L, thunk_of(f), 0);
            lua_pcall(L, 1, 1, 0);
        }
    }
}
