// xLua stand-in: the reflection access for types that have no generated wrap: public fields,
// properties and methods of objects and classes, array elements and delegate calls. As in xLua, a
// type's wrap holds its own members without [BlackList] ones; inherited ones come from the base
// type's wrap.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public static partial class Utils
    {
        const BindingFlags INSTANCE = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        const BindingFlags STATIC = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

        static readonly Dictionary<string, lua_CSFunction> s_members = new Dictionary<string, lua_CSFunction>();

        static readonly HashSet<Type> s_privateAccessible = new HashSet<Type>();

        /// <summary>C# operators and the Lua metamethods they answer.</summary>
        static readonly Dictionary<string, string> s_operators = new Dictionary<string, string>
        {
            { "op_Addition", "__add" }, { "op_Subtraction", "__sub" }, { "op_Multiply", "__mul" },
            { "op_Division", "__div" }, { "op_Modulus", "__mod" }, { "op_UnaryNegation", "__unm" },
            { "op_Equality", "__eq" }, { "op_LessThan", "__lt" }, { "op_LessThanOrEqual", "__le" },
        };

        /// <summary>Registers type's members by reflection, non-public ones too when privateAccessible.</summary>
        public static void ReflectionWrap(RealStatePtr L, Type type, bool privateAccessible)
        {
            if (privateAccessible)
            {
                lock (s_members)
                {
                    s_privateAccessible.Add(type);
                }
            }
            ReflectionWrap(L, ObjectTranslatorPool.Instance.Find(L), type);
        }

        static BindingFlags flags(Type type, bool isStatic)
        {
            var f = isStatic ? STATIC : INSTANCE;
            lock (s_members)
            {
                for (var t = type; t != null; t = t.BaseType)
                {
                    if (s_privateAccessible.Contains(t)) return f | BindingFlags.NonPublic;
                }
            }
            return f;
        }

        static bool open(MemberInfo m) => !m.IsDefined(typeof(BlackListAttribute), false);

        /// <summary>The metatable of a type without a wrap: members found by reflection.</summary>
        internal static void ReflectionWrap(IntPtr L, ObjectTranslator translator, Type type)
        {
            BeginObjectRegister(type, L, translator, 2, 0, 1, 0);
            lua_CSFunction arrayGet = null, arraySet = null;
            if (type.IsArray)
            {
                RegisterFunc(L, GETTER_IDX, "Length", ArrayLength);
                RegisterFunc(L, OBJ_META_IDX, "__len", ArrayLength);
                arrayGet = ArrayGet;
                arraySet = ArraySet;
            }
            if (typeof(Delegate).IsAssignableFrom(type)) RegisterFunc(L, OBJ_META_IDX, "__call", DelegateCall);
            foreach (var op in s_operators)
            {
                if (!type.GetMethods(STATIC).Any(m => m.IsSpecialName && m.Name == op.Key)) continue;
                var f = member(type, op.Key, true);
                // Lua hands __unm its operand twice
                RegisterFunc(L, OBJ_META_IDX, op.Value, op.Value == "__unm" ? unary(type, f) : f);
            }
            EndObjectRegister(type, L, translator, of(type, "__index", ReflectIndex), of(type, "__newindex", ReflectNewIndex), null, arrayGet, arraySet);
        }

        /// <summary>The class table of a type without a wrap: its constructors, static members and
        /// enum values.</summary>
        internal static void ReflectionClass(IntPtr L, ObjectTranslator translator, Type type)
        {
            bool creatable = !type.IsAbstract && (type.IsValueType || type.GetConstructors().Length > 0);
            BeginClassRegister(type, L, creatable ? member(type, ".ctor", true) : null, 0, 0, 0);
            foreach (var name in type.GetMethods(flags(type, true)).Where(m => !m.IsSpecialName && open(m)).Select(m => m.Name).Distinct())
            {
                RegisterFunc(L, CLS_IDX, name, member(type, name, true));
            }
            foreach (var f in type.GetFields(flags(type, true)).Where(open))
            {
                if (type.IsEnum || f.IsLiteral)
                {
                    RegisterObject(L, translator, CLS_IDX, f.Name, f.GetValue(null));
                    continue;
                }
                RegisterFunc(L, CLS_GETTER_IDX, f.Name, member(type, f.Name, true));
                if (!f.IsInitOnly) RegisterFunc(L, CLS_SETTER_IDX, f.Name, member(type, "set_" + f.Name, true));
            }
            foreach (var p in type.GetProperties(flags(type, true)).Where(p => p.GetIndexParameters().Length == 0 && open(p)))
            {
                if (p.CanRead) RegisterFunc(L, CLS_GETTER_IDX, p.Name, member(type, p.Name, true));
                if (p.CanWrite) RegisterFunc(L, CLS_SETTER_IDX, p.Name, member(type, "set_" + p.Name, true));
            }
            EndClassRegister(type, L, translator);
        }

        /// <summary>The Lua function of a member: a method group, constructor, or a static field or
        /// property getter ("name") or setter ("set_name"), one per type and name.</summary>
        static lua_CSFunction member(Type type, string name, bool isStatic)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + isStatic;
            lock (s_members)
            {
                lua_CSFunction f;
                if (s_members.TryGetValue(key, out f)) return f;
                if (name == ".ctor")
                {
                    var ctors = type.GetConstructors().Where(open).Cast<MethodBase>().ToArray();
                    f = L => invoke(L, ctors, null, 2, type);
                }
                else
                {
                    var bf = flags(type, isStatic);
                    var methods = type.GetMethods(bf).Where(m => m.Name == name && open(m)).Cast<MethodBase>().ToArray();
                    string fieldName = name.StartsWith("set_") ? name.Substring(4) : name;
                    FieldInfo field = type.GetFields(bf).FirstOrDefault(x => x.Name == fieldName && open(x));
                    PropertyInfo prop = type.GetProperties(bf).FirstOrDefault(p => p.Name == fieldName && p.GetIndexParameters().Length == 0 && open(p));
                    if (methods.Length > 0)
                    {
                        f = L => invoke(L, methods, null, 1, null);
                    }
                    else if (fieldName != name)
                    {
                        f = L =>
                        {
                            var translator = ObjectTranslatorPool.Instance.Find(L);
                            if (field != null) field.SetValue(null, translator.GetObject(L, 1, field.FieldType));
                            else prop.SetValue(null, translator.GetObject(L, 1, prop.PropertyType));
                            return 0;
                        };
                    }
                    else
                    {
                        f = L =>
                        {
                            ObjectTranslatorPool.Instance.Find(L).PushAny(L, field != null ? field.GetValue(null) : prop.GetValue(null));
                            return 1;
                        };
                    }
                }
                s_members.Add(key, f);
                return f;
            }
        }

        /// <summary>Calls the first of methods whose parameters fit the Lua arguments from firstArg on
        /// (the target is at 1 for instance methods); pushes the result and the out/ref values.</summary>
        static int invoke(IntPtr L, MethodBase[] methods, object target, int firstArg, Type valueType)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            int nArgs = LuaAPI.lua_gettop(L) - firstArg + 1;
            foreach (var m in methods)
            {
                bool isInstance = !m.IsStatic && !m.IsConstructor;
                if (isInstance && firstArg == 1)
                {
                    target = translator.GetObject(L, 1, typeof(object));
                    if (!m.DeclaringType.IsInstanceOfType(target)) continue;
                    firstArg = 2;
                    nArgs--;
                }
                var ps = m.GetParameters();
                var inParams = ps.Where(p => !p.IsOut).ToArray();
                var last = inParams.LastOrDefault();
                // a params array takes the Lua arguments from its place on, unless they are one array
                Type elem = last != null && last.IsDefined(typeof(ParamArrayAttribute), false) && !(nArgs == inParams.Length && translator.Assignable(L, firstArg + nArgs - 1, last.ParameterType)) ? last.ParameterType.GetElementType() : null;
                int fixedN = elem == null ? inParams.Length : inParams.Length - 1;
                if ((elem == null && nArgs > fixedN) || inParams.Take(fixedN).Skip(nArgs).Any(p => !p.IsOptional)) continue;
                bool fits = true;
                for (int i = 0; i < nArgs && fits; i++)
                {
                    Type t = i < fixedN ? inParams[i].ParameterType : elem;
                    fits = translator.Assignable(L, firstArg + i, t.IsByRef ? t.GetElementType() : t);
                }
                if (!fits) continue;
                var args = new object[ps.Length];
                for (int i = 0, lua = firstArg; i < ps.Length; i++)
                {
                    Type t = ps[i].ParameterType.IsByRef ? ps[i].ParameterType.GetElementType() : ps[i].ParameterType;
                    if (ps[i].IsOut) continue;
                    if (elem != null && i == ps.Length - 1)
                    {
                        var arr = Array.CreateInstance(elem, firstArg + nArgs - lua);
                        for (int j = 0; j < arr.Length; j++) arr.SetValue(translator.GetObject(L, lua++, elem), j);
                        args[i] = arr;
                    }
                    else if (lua < firstArg + nArgs) args[i] = translator.GetObject(L, lua++, t);
                    else args[i] = ps[i].DefaultValue;
                    if (args[i] == null && t.IsValueType) args[i] = Activator.CreateInstance(t);
                }
                // Exceptions thrown by the invoked method or constructor are not caught in this
                // stub and leave the callback as C# exceptions, unlike xLua, whose method wraps
                // catch them and raise a Lua error through luaL_error.
                object ret = m.IsConstructor ? ((ConstructorInfo)m).Invoke(args) : m.Invoke(target, args);
                int n = 0;
                var info = m as MethodInfo;
                if (m.IsConstructor || info.ReturnType != typeof(void))
                {
                    translator.PushAny(L, ret);
                    n++;
                }
                for (int i = 0; i < ps.Length; i++)
                {
                    if (!ps[i].ParameterType.IsByRef) continue;
                    translator.PushAny(L, args[i]);
                    n++;
                }
                return n;
            }
            if (valueType != null && valueType.IsValueType && nArgs == 0)
            {
                translator.PushAny(L, Activator.CreateInstance(valueType));
                return 1;
            }
            return LuaAPI.luaL_error(L, "invalid arguments to " + methods.Select(m => m.DeclaringType.FullName + "." + m.Name).FirstOrDefault());
        }

        /// <summary>obj[key] for a string key: (true, value) for a field, property or method of type, else false.</summary>
        static int ReflectIndex(RealStatePtr L, Type type)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            object obj = translator.GetObject(L, 1, typeof(object));
            string name = LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING ? LuaAPI.lua_tostring(L, 2) : null;
            if (obj == null || name == null)
            {
                LuaAPI.lua_pushboolean(L, false);
                return 1;
            }
            var bf = flags(type, false);
            FieldInfo field = type.GetFields(bf).FirstOrDefault(f => f.Name == name && open(f));
            PropertyInfo prop = field == null ? type.GetProperties(bf).FirstOrDefault(p => p.Name == name && p.CanRead && p.GetIndexParameters().Length == 0 && open(p)) : null;
            if (field != null || prop != null)
            {
                LuaAPI.lua_pushboolean(L, true);
                translator.PushAny(L, field != null ? field.GetValue(obj) : prop.GetValue(obj));
                return 2;
            }
            if (type.GetMethods(bf).Any(m => m.Name == name && open(m)))
            {
                LuaAPI.lua_pushboolean(L, true);
                LuaAPI.lua_pushstdcallcfunction(L, member(type, name, false));
                return 2;
            }
            var ext = extension(type, name);
            if (ext != null)
            {
                LuaAPI.lua_pushboolean(L, true);
                LuaAPI.lua_pushstdcallcfunction(L, ext);
                return 2;
            }
            LuaAPI.lua_pushboolean(L, false);
            return 1;
        }

        /// <summary>f for type, one per type and key.</summary>
        static lua_CSFunction of(Type type, string key, Func<RealStatePtr, Type, int> f)
        {
            lock (s_members)
            {
                lua_CSFunction g;
                key = type.AssemblyQualifiedName + "|" + key;
                if (!s_members.TryGetValue(key, out g)) s_members.Add(key, g = L => f(L, type));
                return g;
            }
        }

        static lua_CSFunction unary(Type type, lua_CSFunction f)
        {
            lock (s_members)
            {
                lua_CSFunction u;
                string key = type.AssemblyQualifiedName + "|__unm";
                if (!s_members.TryGetValue(key, out u)) s_members.Add(key, u = L => { LuaAPI.lua_settop(L, 1); return f(L); });
                return u;
            }
        }

        /// <summary>The extension methods named name (InternalGlobals.extensionMethodMap, which the
        /// generated InternalGlobalsWrap fills) of type or a type it derives from, called as
        /// obj:name(...); null when there is none.</summary>
        static lua_CSFunction extension(Type type, string name)
        {
            var map = InternalGlobals.extensionMethodMap;
            if (map == null) return null;
            string key = type.AssemblyQualifiedName + "|" + name + "|ext";
            lock (s_members)
            {
                lua_CSFunction f;
                if (s_members.TryGetValue(key, out f)) return f;
                var methods = map.Where(p => p.Key.IsAssignableFrom(type)).SelectMany(p => p.Value).Where(m => m.Name == name).Cast<MethodBase>().ToArray();
                f = methods.Length == 0 ? null : (lua_CSFunction)(L => invoke(L, methods, null, 1, null));
                s_members.Add(key, f);
                return f;
            }
        }

        /// <summary>obj[key] = value for a field or property of wrapped; pushes whether it was one.</summary>
        static int ReflectNewIndex(RealStatePtr L, Type wrapped)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            object obj = translator.getUserdata(L, 1);
            string name = LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING ? LuaAPI.lua_tostring(L, 2) : null;
            Type type = obj == null ? null : wrapped;
            var bf = type == null ? INSTANCE : flags(type, false);
            FieldInfo field = name == null || type == null ? null : type.GetFields(bf).FirstOrDefault(f => f.Name == name && open(f));
            PropertyInfo prop = field == null && name != null && type != null ? type.GetProperties(bf).FirstOrDefault(p => p.Name == name && p.CanWrite && p.GetIndexParameters().Length == 0 && open(p)) : null;
            if (field != null) field.SetValue(obj, translator.GetObject(L, 3, field.FieldType));
            else if (prop != null) prop.SetValue(obj, translator.GetObject(L, 3, prop.PropertyType));
            // a by-value userdata was changed through a boxed copy: write the copy back
            if (field != null || prop != null) translator.updateStruct(L, 1, obj);
            LuaAPI.lua_pushboolean(L, field != null || prop != null);
            return 1;
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        static int ArrayLength(RealStatePtr L)
        {
            var arr = (Array)ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
            LuaAPI.xlua_pushinteger(L, arr.Length);
            return 1;
        }

        /// <summary>arr[i], 0-based; value-type arrays go through genTryArrayGetPtr when it has them.</summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        static int ArrayGet(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            var arr = (Array)translator.FastGetCSObj(L, 1);
            int i = LuaAPI.xlua_tointeger(L, 2);
            var tryGet = InternalGlobals.genTryArrayGetPtr;
            // An index outside the array makes GetValue throw, and this stub lets that exception
            // leave the callback, unlike xLua, which turns C# exceptions in its callbacks into Lua
            // errors.
            if (tryGet == null || !tryGet(arr.GetType(), L, translator, arr, i)) translator.PushAny(L, arr.GetValue(i));
            return 1;
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        static int ArraySet(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            var arr = (Array)translator.FastGetCSObj(L, 1);
            int i = LuaAPI.xlua_tointeger(L, 2);
            var trySet = InternalGlobals.genTryArraySetPtr;
            if (trySet == null || !trySet(arr.GetType(), L, translator, arr, i, 3)) arr.SetValue(translator.GetObject(L, 3, arr.GetType().GetElementType()), i);
            return 0;
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        static int DelegateCall(RealStatePtr L)
        {
            var translator = ObjectTranslatorPool.Instance.Find(L);
            var d = (Delegate)translator.FastGetCSObj(L, 1);
            return invoke(L, new MethodBase[] { d.GetType().GetMethod("Invoke") }, d, 2, null);
        }
    }
}
