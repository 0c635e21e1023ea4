// xLua stand-in: Utils, the registration calls of the generated wraps. A wrap's __Register builds
// its type's metatable (Begin/EndObjectRegister: methods, getters, setters, indexers, with the base
// type's members behind them) and class table (Begin/EndClassRegister: static members, the
// constructor as __call, reached from Lua as CS.<namespace>.<Class>).
using System;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public static partial class Utils
    {
        // stack slots between Begin...Register and End...Register
        public const int OBJ_META_IDX = -4;
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;
        public const int CLS_IDX = -4;
        public const int CLS_META_IDX = -3;
        public const int CLS_GETTER_IDX = -2;
        public const int CLS_SETTER_IDX = -1;

        /// <summary>Pushes type's metatable (new unless type_id names one) and empty method, getter
        /// and setter tables.</summary>
        public static void BeginObjectRegister(Type type, RealStatePtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count, int setter_count, int type_id = -1)
        {
            if (type_id == -1)
            {
                LuaAPI.lua_createtable(L, 0, meta_count + 4);
                LuaAPI.lua_pushvalue(L, -1);
                type_id = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
                translator.registerType(type, type_id);
                setfield(L, "__typeid", () => LuaAPI.xlua_pushinteger(L, type_id));
                setfield(L, "__gc", () => LuaAPI.lua_getregistryfield(L, "xlua_gc"));
                setfield(L, "__tostring", () => LuaAPI.lua_getregistryfield(L, "xlua_tostring"));
            }
            else
            {
                LuaAPI.lua_getref(L, type_id);
            }
            LuaAPI.lua_createtable(L, 0, method_count);
            LuaAPI.lua_createtable(L, 0, getter_count);
            LuaAPI.lua_createtable(L, 0, setter_count);
        }

        static void setfield(IntPtr L, string name, Action pushValue)
        {
            LuaAPI.xlua_pushasciistring(L, name);
            pushValue();
            LuaAPI.lua_rawset(L, -3);
        }

        /// <summary>Sets the metatable's __index and __newindex over the tables from
        /// BeginObjectRegister and the given indexers, and pops those four.</summary>
        public static void EndObjectRegister(Type type, RealStatePtr L, ObjectTranslator translator, Delegate csIndexer,
            Delegate csNewIndexer, Type base_type, Delegate arrayIndexer, Delegate arrayNewIndexer)
        {
            int top = LuaAPI.lua_gettop(L);
            int meta = top - 3, methods = top - 2, getters = top - 1, setters = top;
            bool is_first;
            int type_id = translator.getTypeId(L, type, out is_first);

            LuaAPI.xlua_pushasciistring(L, "__index");
            LuaAPI.lua_getregistryfield(L, "xlua_make_index");
            LuaAPI.lua_pushvalue(L, methods);
            LuaAPI.lua_pushvalue(L, getters);
            pushOrNil(L, csIndexer);
            pushOrNil(L, arrayIndexer);
            LuaAPI.xlua_pushinteger(L, type_id);
            LuaAPI.lua_getregistryfield(L, "xlua_base_index");
            LuaAPI.lua_pcall(L, 6, 1, 0);
            LuaAPI.lua_rawset(L, meta);

            LuaAPI.xlua_pushasciistring(L, "__newindex");
            LuaAPI.lua_getregistryfield(L, "xlua_make_newindex");
            LuaAPI.lua_pushvalue(L, setters);
            pushOrNil(L, csNewIndexer);
            pushOrNil(L, arrayNewIndexer);
            LuaAPI.xlua_pushinteger(L, type_id);
            LuaAPI.lua_getregistryfield(L, "xlua_base_newindex");
            LuaAPI.lua_pcall(L, 5, 1, 0);
            LuaAPI.lua_rawset(L, meta);

            LuaAPI.lua_settop(L, meta - 1);
        }

        static void pushOrNil(IntPtr L, Delegate f)
        {
            if (f == null)
            {
                LuaAPI.lua_pushnil(L);
            }
            else
            {
                LuaAPI.lua_pushstdcallcfunction(L, toCSFunction(f));
            }
        }

        static readonly System.Collections.Generic.Dictionary<object, lua_CSFunction> s_functions = new System.Collections.Generic.Dictionary<object, lua_CSFunction>();

        /// <summary>The wraps hand their C# functions over as methods taking either RealStatePtr or
        /// System.IntPtr; both become one lua_CSFunction (the same one for the same method).</summary>
        static lua_CSFunction toCSFunction(Delegate f)
        {
            var cs = f as lua_CSFunction;
            if (cs != null) return cs;
            object key = f.Target == null ? (object)f.Method : f;
            lock (s_functions)
            {
                if (s_functions.TryGetValue(key, out cs)) return cs;
                var byPtr = f as Func<IntPtr, int>;
                var byState = f as Func<RealStatePtr, int>;
                var byKera = f as KeraLua.LuaFunction;
                if (byPtr != null) cs = L => byPtr(L);
                else if (byState != null) cs = L => byState(L);
                else if (byKera != null) cs = L => byKera(L);
                else throw new ArgumentException("not a Lua C# function: " + f.GetType());
                s_functions.Add(key, cs);
                return cs;
            }
        }

        /// <summary>Pushes type's class table (with UnderlyingSystemType, which typeof reads; creator,
        /// if any, is its __call), its metatable and empty static getter and setter tables.</summary>
        public static void BeginClassRegister(Type type, RealStatePtr L, Delegate creator, int class_field_count, int static_getter_count, int static_setter_count)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            LuaAPI.lua_createtable(L, 0, class_field_count);
            setfield(L, "UnderlyingSystemType", () => translator.PushAny(L, type));
            LuaAPI.lua_pushvalue(L, -1);
            translator.setClassRef(type, LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX));
            LuaAPI.lua_createtable(L, 0, 3);
            if (creator != null) setfield(L, "__call", () => LuaAPI.lua_pushstdcallcfunction(L, toCSFunction(creator)));
            LuaAPI.lua_createtable(L, 0, static_getter_count);
            LuaAPI.lua_createtable(L, 0, static_setter_count);
        }

        /// <summary>Sets the class metatable's __index and __newindex, attaches it and pops the four
        /// tables from BeginClassRegister.</summary>
        public static void EndClassRegister(Type type, RealStatePtr L, ObjectTranslator translator)
        {
            int top = LuaAPI.lua_gettop(L);
            int cls = top - 3, meta = top - 2, getters = top - 1, setters = top;
            string name = type.FullName.Replace('+', '.');

            LuaAPI.xlua_pushasciistring(L, "__index");
            LuaAPI.lua_getregistryfield(L, "xlua_make_cls_index");
            LuaAPI.lua_pushvalue(L, getters);
            LuaAPI.lua_pushstring(L, name);
            LuaAPI.lua_getregistryfield(L, "xlua_import_type");
            LuaAPI.lua_pcall(L, 3, 1, 0);
            LuaAPI.lua_rawset(L, meta);

            LuaAPI.xlua_pushasciistring(L, "__newindex");
            LuaAPI.lua_getregistryfield(L, "xlua_make_cls_newindex");
            LuaAPI.lua_pushvalue(L, setters);
            LuaAPI.lua_pushstring(L, name);
            LuaAPI.lua_pcall(L, 2, 1, 0);
            LuaAPI.lua_rawset(L, meta);

            LuaAPI.lua_pushvalue(L, meta);
            LuaAPI.lua_setmetatable(L, cls);
            LuaAPI.lua_settop(L, cls - 1);
        }

        /// <summary>table_at_idx[name] = func, for a table from Begin...Register.</summary>
        public static void RegisterFunc(RealStatePtr L, int idx, string name, Delegate func)
        {
            idx = LuaAPI.lua_absindex(L, idx);
            LuaAPI.xlua_pushasciistring(L, name);
            LuaAPI.lua_pushstdcallcfunction(L, toCSFunction(func));
            LuaAPI.lua_rawset(L, idx);
        }

        /// <summary>table_at_idx[name] = obj, for a table from Begin...Register.</summary>
        public static void RegisterObject(RealStatePtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            idx = LuaAPI.lua_absindex(L, idx);
            LuaAPI.xlua_pushasciistring(L, name);
            translator.PushAny(L, obj);
            LuaAPI.lua_rawset(L, idx);
        }

        /// <summary>Pushes the class table of type, registering the type first if it is new.</summary>
        public static void LoadCSTable(RealStatePtr L, Type type)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            int reference;
            if (!translator.tryGetClassRef(type, out reference))
            {
                translator.getTypeId(L, type);
                if (!translator.tryGetClassRef(type, out reference))
                {
                    ReflectionClass(L, translator, type);
                    translator.tryGetClassRef(type, out reference);
                }
            }
            LuaAPI.lua_getref(L, reference);
        }

        /// <summary>Pushes the field name of the value at idx (metamethods apply); true when it is not nil.
        /// Exactly one value is pushed either way.</summary>
        public static bool LoadField(RealStatePtr L, int idx, string field_name)
        {
            idx = LuaAPI.lua_absindex(L, idx);
            LuaAPI.xlua_pushasciistring(L, field_name);
            if (LuaAPI.xlua_pgettable(L, idx) != 0)
            {
                LuaAPI.lua_pop(L, 1);
                LuaAPI.lua_pushnil(L);
                return false;
            }
            return !LuaAPI.lua_isnil(L, -1);
        }
    }
}
