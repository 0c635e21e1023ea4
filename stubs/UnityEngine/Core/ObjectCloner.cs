// Unity stand-in: the copy that Instantiate makes of a GameObject tree: same objects, transforms and
// components; component fields that the engine would serialize (public or [SerializeField], not
// [NonSerialized]) are copied, references into the copied tree pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var pairs = new List<(Component, Component)>();
            PlayerLoopStandIn.s_SuspendActivation++;
            GameObject clone;
            try
            {
                clone = CloneNode(src, null, map, pairs);
                foreach ((Component s, Component d) in pairs) CopyFields(s, d, map);
            }
            finally
            {
                PlayerLoopStandIn.s_SuspendActivation--;
            }
            return clone;
        }

        static GameObject CloneNode(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.SetActiveSilently(src.activeSelf);
            go.layer = src.layer;
            go.tag = src.tag;
            go.isStatic = src.isStatic;
            go.m_Scene = parent != null ? parent.gameObject.m_Scene : SceneManagement.SceneManager.GetActiveScene();
            map[src] = go;
            Transform st = src.transform, dt = go.transform;
            map[st] = dt;
            if (parent != null)
            {
                dt.m_Parent = parent;
                parent.m_Children.Add(dt);
            }
            dt.CopyLocal(st);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)GameObject.CreateComponent(c.GetType());
                go.AttachComponent(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st.m_Children)
                CloneNode(child.gameObject, dt, map, pairs);
            return go;
        }

        static List<FieldInfo> Fields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out List<FieldInfo> list)) return list;
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        list.Add(f);
                    }
                s_Fields[type] = list;
                return list;
            }
        }

        // as the engine's serializer does for a new component: serialized strings, arrays, lists and
        // [Serializable] class fields left null get an empty value
        internal static void FillSerializedNulls(object o)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                if (f.GetValue(o) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
                         && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(o, Activator.CreateInstance(t));
            }
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    // A null string, array, list or [Serializable] class field stays null in the
                    // copy, overwriting the empty value FillSerializedNulls gave it; Unity's
                    // serializer cannot keep null there and hands the clone an empty value.
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object c) ? c : o;
                case string _:
                    return value;
                case Array a:
                {
                    var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return copy;
                }
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            // Structs are not walked: a [Serializable] struct comes back as a plain copy, so
            // Object references inside it keep pointing at the originals, where Unity would point
            // them at the copies.
            if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && depth < 10 && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other type, such as a Dictionary, a HashSet or a class without [Serializable],
            // is returned as is, so the clone shares that instance with the original; Unity does
            // not serialize such fields and leaves the clone its own initial value.
            return value;
        }
    }
}
