// xLua stand-in: ObjectTranslator, which moves values between C# and Lua. A C# object goes to Lua as
// a 4-byte userdata holding its index in the object pool, with the metatable of its type (built by
// the type's registered wrap, see Utils); a registered by-value type goes as a struct userdata
// through its registered push/get functions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public delegate void GetFunc<T>(IntPtr L, int index, out T val);
    public delegate void UpdateFunc<T>(IntPtr L, int index, T val);

    public class ObjectTranslator
    {
        internal readonly LuaEnv luaEnv;
        public readonly List<Assembly> assemblies;
        public readonly ObjectCasters objectCasters;

        readonly List<object> objects = new List<object>();
        readonly Stack<int> freeSlots = new Stack<int>();
        readonly Dictionary<object, int> reverseMap = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<object, int> enumMap = new Dictionary<object, int>();
        readonly int cacheRef;

        readonly Dictionary<Type, int> typeIdMap = new Dictionary<Type, int>();
        readonly Dictionary<int, Type> typeMap = new Dictionary<int, Type>();
        readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, Action<RealStatePtr>> delayWrap = new Dictionary<Type, Action<RealStatePtr>>();
        readonly Dictionary<Type, Func<int, LuaEnv, LuaBase>> interfaceBridgeCreators = new Dictionary<Type, Func<int, LuaEnv, LuaBase>>();
        readonly Dictionary<Type, Action<IntPtr, object>> customPush = new Dictionary<Type, Action<IntPtr, object>>();
        readonly Dictionary<Type, Func<IntPtr, int, object>> customGet = new Dictionary<Type, Func<IntPtr, int, object>>();
        readonly Dictionary<Type, Action<IntPtr, int, object>> customUpdate = new Dictionary<Type, Action<IntPtr, int, object>>();
        readonly Dictionary<Type, Delegate> typedGet = new Dictionary<Type, Delegate>();
        readonly Dictionary<IntPtr, WeakReference> delegateBridges = new Dictionary<IntPtr, WeakReference>();

        public ObjectTranslator(LuaEnv luaenv, IntPtr L)
        {
            luaEnv = luaenv;
            assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
            objectCasters = new ObjectCasters(this);
            LuaAPI.lua_createtable(L, 0, 0);
            LuaAPI.lua_createtable(L, 0, 1);
            LuaAPI.xlua_pushasciistring(L, "__mode");
            LuaAPI.xlua_pushasciistring(L, "v");
            LuaAPI.lua_rawset(L, -3);
            LuaAPI.lua_setmetatable(L, -2);
            cacheRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
        }

        // ---- registration ----

        /// <summary>The wrap that builds type's metatable and class table when the type is first used.</summary>
        /// <summary>loader: a wrap's __Register, taking RealStatePtr or System.IntPtr.</summary>
        public void DelayWrapLoader(Type type, Delegate loader)
        {
            var byState = loader as Action<RealStatePtr>;
            var byPtr = loader as Action<IntPtr>;
            if (byState == null && byPtr == null) throw new ArgumentException("not a wrap loader: " + loader);
            delayWrap[type] = byState ?? (L => byPtr(L));
        }

        /// <summary>The last creator given for a type wins (a process holding two copies of the
        /// hot-update assembly, as the tests do, registers the shared System types twice).</summary>
        public void AddInterfaceBridgeCreator(Type type, Func<int, LuaEnv, LuaBase> creator)
        {
            interfaceBridgeCreators[type] = creator;
        }

        public void RegisterPushAndGetAndUpdate<T>(Action<IntPtr, T> push, GetFunc<T> get, UpdateFunc<T> update)
        {
            customPush[typeof(T)] = (L, o) => push(L, (T)o);
            customUpdate[typeof(T)] = (L, idx, o) => update(L, idx, (T)o);
            RegisterCaster(get);
        }

        public void RegisterCaster<T>(GetFunc<T> get)
        {
            typedGet[typeof(T)] = get;
            customGet[typeof(T)] = (L, idx) =>
            {
                T v;
                get(L, idx, out v);
                return v;
            };
        }

        // ---- types ----

        /// <summary>The id (registry reference of the metatable) of type, loading its wrap on first use.</summary>
        public int getTypeId(IntPtr L, Type type, out bool is_first)
        {
            int id;
            is_first = false;
            if (typeIdMap.TryGetValue(type, out id)) return id;
            is_first = true;
            Action<RealStatePtr> loader;
            if (delayWrap.TryGetValue(type, out loader))
            {
                delayWrap.Remove(type);
                loader(L);
                if (typeIdMap.TryGetValue(type, out id)) return id;
            }
            Utils.ReflectionWrap(L, this, type);
            return typeIdMap[type];
        }

        internal int getTypeId(IntPtr L, Type type)
        {
            bool is_first;
            return getTypeId(L, type, out is_first);
        }

        internal void registerType(Type type, int id)
        {
            typeIdMap[type] = id;
            typeMap[id] = type;
        }

        internal bool tryGetClassRef(Type type, out int reference)
        {
            return classRefs.TryGetValue(type, out reference);
        }

        internal void setClassRef(Type type, int reference)
        {
            classRefs[type] = reference;
        }

        internal Type typeOf(int typeId)
        {
            Type t;
            return typeMap.TryGetValue(typeId, out t) ? t : null;
        }

        /// <summary>Pushes field (__index/__newindex) of the metatable of the nearest base type of the
        /// type with typeId, or false when there is none.</summary>
        internal int pushBaseMeta(IntPtr L, int typeId, string field)
        {
            Type type = typeOf(typeId);
            Type baseType = type == null ? null : type.BaseType;
            if (baseType == null && type != null && type.IsInterface) baseType = typeof(object);
            if (baseType == null)
            {
                LuaAPI.lua_pushboolean(L, false);
                return 1;
            }
            LuaAPI.lua_getref(L, getTypeId(L, baseType));
            LuaAPI.xlua_pushasciistring(L, field);
            LuaAPI.lua_rawget(L, -2);
            LuaAPI.lua_remove(L, -2);
            return 1;
        }

        /// <summary>The type whose Lua name (namespace.Class, nested types after a dot) is name.</summary>
        internal Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Type t = findType(name);
            if (t == null && !s_referencesLoaded)
            {
                // Unity has every assembly loaded; here an assembly may not be loaded before its first use.
                loadReferences();
                t = findType(name);
            }
            return t;
        }

        static bool s_referencesLoaded;

        static void loadReferences()
        {
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                var a = queue.Dequeue();
                if (!seen.Add(a.FullName)) continue;
                foreach (var r in a.GetReferencedAssemblies())
                {
                    if (seen.Contains(r.FullName)) continue;
                    try
                    {
                        queue.Enqueue(Assembly.Load(r));
                    }
                    catch (Exception)
                    {
                        // a reference that does not load holds no type Lua can name
                    }
                }
            }
            s_referencesLoaded = true;
        }

        Type findType(string name)
        {
            // the listed assemblies first, then any loaded since
            var all = assemblies.Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct().ToList();
            foreach (var candidate in nestedNames(name))
            {
                foreach (var a in all)
                {
                    Type t = a.GetType(candidate);
                    if (t != null) return t;
                }
            }
            return null;
        }

        static IEnumerable<string> nestedNames(string name)
        {
            yield return name;
            var chars = name.ToCharArray();
            for (int i = chars.Length - 1; i >= 0; i--)
            {
                if (chars[i] != '.') continue;
                chars[i] = '+';
                yield return new string(chars);
            }
        }

        // ---- C# to Lua ----

        public void PushAny(IntPtr L, object o)
        {
            Push(L, o);
        }

        public void Push(IntPtr L, object o)
        {
            if (o == null)
            {
                LuaAPI.lua_pushnil(L);
                return;
            }
            Type type = o.GetType();
            Action<IntPtr, object> push;
            if (customPush.TryGetValue(type, out push))
            {
                push(L, o);
                return;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: LuaAPI.lua_pushboolean(L, (bool)o); return;
                case TypeCode.String: LuaAPI.lua_pushstring(L, (string)o); return;
                case TypeCode.Single: LuaAPI.lua_pushnumber(L, (float)o); return;
                case TypeCode.Double: LuaAPI.lua_pushnumber(L, (double)o); return;
                // Decimal goes to Lua as a double here, so any digits beyond double precision are
                // lost; xLua instead pushes a decimal as a struct userdata that keeps its full
                // value.
                case TypeCode.Decimal: LuaAPI.lua_pushnumber(L, (double)(decimal)o); return;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.Char:
                    if (!type.IsEnum)
                    {
                        LuaAPI.lua_pushint64(L, Convert.ToInt64(o));
                        return;
                    }
                    break;
                case TypeCode.UInt64:
                    if (!type.IsEnum)
                    {
                        LuaAPI.lua_pushint64(L, unchecked((long)(ulong)o));
                        return;
                    }
                    break;
            }
            if (o is LuaBase)
            {
                ((LuaBase)o).push(L);
                return;
            }
            if (o is IntPtr)
            {
                LuaAPI.lua_pushlightuserdata(L, (IntPtr)o);
                return;
            }
            pushObject(L, o, getTypeId(L, type));
        }

        /// <summary>Pushes the userdata of o, the same one each time while Lua still holds it (for an
        /// object the same instance, for an enum the same value).</summary>
        void pushObject(IntPtr L, object o, int typeId)
        {
            int index;
            Type type = o.GetType();
            var map = type.IsEnum ? enumMap : type.IsValueType ? null : reverseMap;
            if (map != null && map.TryGetValue(o, out index))
            {
                if (LuaAPI.xlua_tryget_cachedud(L, index, cacheRef) == 1) return;
                // Its userdata is waiting for __gc, which frees the old slot; o takes a new one.
            }
            index = addObject(o);
            if (map != null) map[o] = index;
            LuaAPI.xlua_newobjectud(L, index);
            LuaAPI.lua_getref(L, typeId);
            LuaAPI.lua_setmetatable(L, -2);
            LuaAPI.lua_getref(L, cacheRef);
            LuaAPI.lua_pushvalue(L, -2);
            LuaAPI.lua_rawseti(L, -2, index);
            LuaAPI.lua_pop(L, 1);
        }

        int addObject(object o)
        {
            if (freeSlots.Count > 0)
            {
                int i = freeSlots.Pop();
                objects[i] = o;
                return i;
            }
            objects.Add(o);
            return objects.Count - 1;
        }

        /// <summary>The userdata of slot index was collected by Lua.</summary>
        internal void collectObject(int index)
        {
            if (index < 0 || index >= objects.Count) return;
            object o = objects[index];
            objects[index] = null;
            freeSlots.Push(index);
            int current;
            var map = o == null ? null : o.GetType().IsEnum ? enumMap : reverseMap;
            if (map != null && map.TryGetValue(o, out current) && current == index) map.Remove(o);
        }

        // ---- Lua to C# ----

        /// <summary>The C# object of an object userdata at index, or null.</summary>
        public object FastGetCSObj(IntPtr L, int index)
        {
            if (LuaAPI.lua_type(L, index) != LuaTypes.LUA_TUSERDATA || LuaAPI.xlua_isstruct(L, index)) return null;
            int i = Marshal.ReadInt32(LuaAPI.lua_touserdata(L, index));
            return i >= 0 && i < objects.Count ? objects[i] : null;
        }

        /// <summary>The value of any userdata: the object it holds, or the boxed struct it carries.</summary>
        internal object getUserdata(IntPtr L, int index)
        {
            if (!LuaAPI.xlua_isstruct(L, index)) return FastGetCSObj(L, index);
            Type type = typeOf(LuaAPI.xlua_gettypeid(L, index));
            Func<IntPtr, int, object> get;
            return type != null && customGet.TryGetValue(type, out get) ? get(L, index) : null;
        }

        /// <summary>Writes value back into the struct userdata at index (of value's registered type).</summary>
        internal bool updateStruct(IntPtr L, int index, object value)
        {
            Action<IntPtr, int, object> update;
            if (value == null || !LuaAPI.xlua_isstruct(L, index) || !customUpdate.TryGetValue(value.GetType(), out update)) return false;
            update(L, index, value);
            return true;
        }

        public object GetObject(IntPtr L, int index, Type type)
        {
            index = LuaAPI.lua_absindex(L, index);
            Func<IntPtr, int, object> get;
            if (customGet.TryGetValue(type, out get) && LuaAPI.lua_type(L, index) > LuaTypes.LUA_TNIL) return get(L, index);
            return objectCasters.GetCaster(type)(L, index, null);
        }

        public void Get<T>(IntPtr L, int index, out T v)
        {
            index = LuaAPI.lua_absindex(L, index);
            Delegate get;
            if (typedGet.TryGetValue(typeof(T), out get) && LuaAPI.lua_type(L, index) > LuaTypes.LUA_TNIL)
            {
                ((GetFunc<T>)get)(L, index, out v);
                return;
            }
            object o = objectCasters.GetCaster(typeof(T))(L, index, null);
            v = o == null ? default(T) : (T)o;
        }

        public bool Assignable<T>(IntPtr L, int index)
        {
            return Assignable(L, index, typeof(T));
        }

        public bool Assignable(IntPtr L, int index, Type type)
        {
            LuaTypes lt = LuaAPI.lua_type(L, index);
            if (type == typeof(object)) return true;
            Type underlying = Nullable.GetUnderlyingType(type);
            switch (lt)
            {
                case LuaTypes.LUA_TNONE:
                case LuaTypes.LUA_TNIL:
                    return !type.IsValueType || underlying != null;
                case LuaTypes.LUA_TNUMBER:
                    type = underlying ?? type;
                    return (type.IsPrimitive && type != typeof(bool) && type != typeof(IntPtr)) || type.IsEnum || type == typeof(decimal);
                case LuaTypes.LUA_TSTRING:
                    return type == typeof(string) || type == typeof(byte[]);
                case LuaTypes.LUA_TBOOLEAN:
                    return (underlying ?? type) == typeof(bool);
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return type == typeof(IntPtr);
                case LuaTypes.LUA_TTABLE:
                    // Here a table counts as assignable only to the listed types and registered
                    // by-value types, which matches what ObjectCasters can convert. xLua's
                    // checkers also accept a table for the collection and class types its casters
                    // can build from one.
                    return type == typeof(LuaTable) || type == typeof(LuaBase) || type.IsArray || interfaceBridgeCreators.ContainsKey(type) || customGet.ContainsKey(underlying ?? type);
                case LuaTypes.LUA_TFUNCTION:
                    return type == typeof(LuaFunction) || type == typeof(LuaBase) || typeof(Delegate).IsAssignableFrom(type);
                case LuaTypes.LUA_TUSERDATA:
                    object o = getUserdata(L, index);
                    return o != null && (underlying ?? type).IsInstanceOfType(o);
            }
            return false;
        }

        public T GetDelegate<T>(IntPtr L, int index) where T : class
        {
            return objectCasters.GetCaster(typeof(T))(L, index, null) as T;
        }

        /// <summary>A delegate of delegateType calling the Lua function at index; the same function
        /// gives the same bridge, so an event handler added from Lua can be removed again.</summary>
        internal Delegate CreateDelegate(IntPtr L, int index, Type delegateType)
        {
            IntPtr key = LuaAPI.lua_topointer(L, index);
            WeakReference weak;
            DelegateBridge bridge = null;
            if (delegateBridges.TryGetValue(key, out weak)) bridge = weak.Target as DelegateBridge;
            if (bridge == null)
            {
                LuaAPI.lua_pushvalue(L, index);
                bridge = new DelegateBridge(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), luaEnv);
                delegateBridges[key] = new WeakReference(bridge);
            }
            return bridge.GetDelegateByType(delegateType);
        }

        /// <summary>Forgets the Lua functions whose bridges the .NET GC has collected.</summary>
        internal void releaseDeadBridges()
        {
            foreach (var key in delegateBridges.Where(p => !p.Value.IsAlive).Select(p => p.Key).ToList())
            {
                delegateBridges.Remove(key);
            }
        }

        internal LuaBase CreateInterfaceBridge(IntPtr L, int index, Type type)
        {
            Func<int, LuaEnv, LuaBase> creator;
            if (!interfaceBridgeCreators.TryGetValue(type, out creator)) return null;
            LuaAPI.lua_pushvalue(L, index);
            return creator(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), luaEnv);
        }

        /// <summary>The values from index to the top, or null when there are none.</summary>
        internal object[] popValues(IntPtr L, int oldTop)
        {
            int top = LuaAPI.lua_gettop(L);
            if (top == oldTop) return null;
            var ret = new object[top - oldTop];
            for (int i = oldTop + 1; i <= top; i++)
            {
                ret[i - oldTop - 1] = GetObject(L, i, typeof(object));
            }
            return ret;
        }
    }

    /// <summary>Finds the translator of a Lua state (or of one of its coroutines).</summary>
    public class ObjectTranslatorPool
    {
        public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();

        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        public void Add(IntPtr L, ObjectTranslator translator)
        {
            lock (translators)
            {
                translators[L] = translator;
            }
        }

        public ObjectTranslator Find(IntPtr L)
        {
            lock (translators)
            {
                ObjectTranslator t;
                if (translators.TryGetValue(L, out t)) return t;
                IntPtr main = LuaAPI.lua_mainthread(L);
                if (translators.TryGetValue(main, out t)) return t;
                return null;
            }
        }

        public void Remove(IntPtr L)
        {
            lock (translators)
            {
                translators.Remove(L);
            }
        }
    }
}
