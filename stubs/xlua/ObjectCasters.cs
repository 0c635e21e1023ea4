// xLua stand-in: ObjectCasters, the default conversions of a Lua value to a C# type.
using System;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public delegate object ObjectCast(IntPtr L, int idx, object target);

    public class ObjectCasters
    {
        readonly ObjectTranslator translator;
        readonly Dictionary<Type, ObjectCast> casters = new Dictionary<Type, ObjectCast>();

        public ObjectCasters(ObjectTranslator translator)
        {
            this.translator = translator;
        }

        /// <summary>The conversion of a Lua value to type; it gives null when the value does not fit.</summary>
        public ObjectCast GetCaster(Type type)
        {
            ObjectCast c;
            if (!casters.TryGetValue(type, out c))
            {
                c = (L, idx, target) => cast(L, idx, type);
                casters.Add(type, c);
            }
            return c;
        }

        object newRef(IntPtr L, int idx, bool function)
        {
            LuaAPI.lua_pushvalue(L, idx);
            int reference = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
            return function ? (object)new LuaFunction(reference, translator.luaEnv) : new LuaTable(reference, translator.luaEnv);
        }

        object cast(IntPtr L, int idx, Type type)
        {
            LuaTypes lt = LuaAPI.lua_type(L, idx);
            if (lt == LuaTypes.LUA_TNIL || lt == LuaTypes.LUA_TNONE) return null;
            if (type == typeof(object))
            {
                switch (lt)
                {
                    case LuaTypes.LUA_TBOOLEAN: return LuaAPI.lua_toboolean(L, idx);
                    case LuaTypes.LUA_TNUMBER: return LuaAPI.lua_isint64(L, idx) ? (object)LuaAPI.lua_toint64(L, idx) : LuaAPI.lua_tonumber(L, idx);
                    case LuaTypes.LUA_TSTRING: return LuaAPI.lua_tostring(L, idx);
                    case LuaTypes.LUA_TTABLE: return newRef(L, idx, false);
                    case LuaTypes.LUA_TFUNCTION: return newRef(L, idx, true);
                    case LuaTypes.LUA_TLIGHTUSERDATA: return LuaAPI.lua_touserdata(L, idx);
                    case LuaTypes.LUA_TUSERDATA: return translator.getUserdata(L, idx);
                }
                return null;
            }
            if (lt == LuaTypes.LUA_TUSERDATA)
            {
                object o = translator.getUserdata(L, idx);
                return type.IsInstanceOfType(o) ? o : null;
            }
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null) type = underlying;
            if (lt == LuaTypes.LUA_TNUMBER && type.IsEnum) return Enum.ToObject(type, LuaAPI.lua_toint64(L, idx));
            if (lt == LuaTypes.LUA_TSTRING && type.IsEnum) return Enum.Parse(type, LuaAPI.lua_tostring(L, idx));
            if (lt == LuaTypes.LUA_TNUMBER) return type == typeof(string) ? LuaAPI.lua_tostring(L, idx) : number(L, idx, type);
            if (lt == LuaTypes.LUA_TBOOLEAN) return type == typeof(bool) ? (object)LuaAPI.lua_toboolean(L, idx) : null;
            if (lt == LuaTypes.LUA_TSTRING)
            {
                if (type == typeof(string)) return LuaAPI.lua_tostring(L, idx);
                if (type == typeof(byte[])) return LuaAPI.lua_tobytes(L, idx);
                return null;
            }
            if (lt == LuaTypes.LUA_TLIGHTUSERDATA) return type == typeof(IntPtr) ? (object)LuaAPI.lua_touserdata(L, idx) : null;
            if (lt == LuaTypes.LUA_TTABLE)
            {
                if (type == typeof(LuaTable) || type == typeof(LuaBase)) return newRef(L, idx, false);
                if (type.IsInterface) return translator.CreateInterfaceBridge(L, idx, type);
                if (type.IsArray) return array(L, idx, type.GetElementType());
                // In this stub, a table requested as any other type gives null. xLua's casters
                // also build List, Dictionary and ordinary class or struct values from a table by
                // copying its entries.
                return null;
            }
            if (lt == LuaTypes.LUA_TFUNCTION)
            {
                if (type == typeof(LuaFunction) || type == typeof(LuaBase)) return newRef(L, idx, true);
                if (typeof(Delegate).IsAssignableFrom(type) && type != typeof(Delegate) && type != typeof(MulticastDelegate))
                {
                    return translator.CreateDelegate(L, idx, type);
                }
            }
            return null;
        }

        /// <summary>The sequence t[1..#t] as an array of element type.</summary>
        object array(IntPtr L, int idx, Type element)
        {
            int n = (int)LuaAPI.lua_objlen(L, idx);
            var arr = Array.CreateInstance(element, n);
            for (int i = 0; i < n; i++)
            {
                LuaAPI.lua_rawgeti(L, idx, i + 1);
                arr.SetValue(translator.GetObject(L, -1, element), i);
                LuaAPI.lua_pop(L, 1);
            }
            return arr;
        }

        static object number(IntPtr L, int idx, Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Double: return LuaAPI.lua_tonumber(L, idx);
                case TypeCode.Single: return (float)LuaAPI.lua_tonumber(L, idx);
                case TypeCode.Decimal: return (decimal)LuaAPI.lua_tonumber(L, idx);
            }
            long n = LuaAPI.lua_toint64(L, idx);
            unchecked
            {
                switch (Type.GetTypeCode(type))
                {
                    case TypeCode.Int32: return (int)n;
                    case TypeCode.Int64: return n;
                    case TypeCode.UInt32: return (uint)n;
                    case TypeCode.UInt64: return (ulong)n;
                    case TypeCode.Int16: return (short)n;
                    case TypeCode.UInt16: return (ushort)n;
                    case TypeCode.Byte: return (byte)n;
                    case TypeCode.SByte: return (sbyte)n;
                    case TypeCode.Char: return (char)n;
                }
            }
            return null;
        }
    }
}
