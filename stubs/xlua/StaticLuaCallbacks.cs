// xLua stand-in: StaticLuaCallbacks, the C# functions every LuaEnv installs in Lua (object __gc and
// __tostring, base-type lookup, CS.* type import, print, the require searcher) and the Lua logger.
using System;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public interface ILuaLogger
    {
        void Log(string msg);
        void LogWarning(string msg);
    }

    public static class StaticLuaCallbacks
    {
        /// <summary>Receives Lua's print and warn output; null sends it to UnityEngine.Debug.</summary>
        public static ILuaLogger logger;

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        internal static int LuaGC(RealStatePtr L)
        {
            if (!LuaAPI.xlua_isstruct(L, 1))
            {
                int index = System.Runtime.InteropServices.Marshal.ReadInt32(LuaAPI.lua_touserdata(L, 1));
                ObjectTranslatorPool.Instance.Find(L).collectObject(index);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        internal static int ToString(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            object obj = translator.GetObject(L, 1, typeof(object));
            LuaAPI.lua_pushstring(L, obj == null ? "null" : obj.ToString() + ": " + obj.GetHashCode());
            return 1;
        }

        /// <summary>base_index(type id): the __index of the nearest base type, or false.</summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        internal static int BaseIndex(RealStatePtr L)
        {
            return ObjectTranslatorPool.Instance.Find(L).pushBaseMeta(L, LuaAPI.xlua_tointeger(L, 1), "__index");
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        internal static int BaseNewIndex(RealStatePtr L)
        {
            return ObjectTranslatorPool.Instance.Find(L).pushBaseMeta(L, LuaAPI.xlua_tointeger(L, 1), "__newindex");
        }

        /// <summary>import_type(full name): the class table of that type, or nil.</summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        internal static int ImportType(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = translator.FindType(LuaAPI.lua_tostring(L, 1));
            if (type == null)
            {
                LuaAPI.lua_pushnil(L);
            }
            else
            {
                Utils.LoadCSTable(L, type);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        internal static int Print(RealStatePtr L)
        {
            // Only the first argument is logged, and a value that is neither string nor number
            // logs as null ("LUA: " alone on the Unity path); xLua's print joins every argument,
            // each through tostring, with tabs.
            string msg = LuaAPI.lua_tostring(L, 1);
            if (logger != null)
            {
                logger.Log(msg);
            }
            else
            {
                UnityEngine.Debug.Log("LUA: " + msg);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        internal static int Warn(RealStatePtr L)
        {
            // Only the first argument is logged here, whereas Lua's own warn joins all of its
            // string arguments.
            string msg = LuaAPI.lua_tostring(L, 1);
            if (logger != null)
            {
                logger.LogWarning(msg);
            }
            else
            {
                UnityEngine.Debug.LogWarning("LUA: " + msg);
            }
            return 0;
        }

        /// <summary>package.searchers entry: the chunk of a module from the environment's loaders.</summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        internal static int Searcher(RealStatePtr L)
        {
            string name = LuaAPI.lua_tostring(L, 1);
            var env = ObjectTranslatorPool.Instance.Find(L).luaEnv;
            int r = env.LoadModule(L, name);
            if (r == 0)
            {
                LuaAPI.lua_pushstring(L, "\n\tno such file '" + name + "' in CustomLoaders!");
                return 1;
            }
            return r;
        }
    }
}
