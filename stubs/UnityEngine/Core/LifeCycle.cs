// Unity stand-in: finds the engine's messages (Awake, Start, Update ...) on a behaviour's class by
// reflection, private ones and those of base classes included, as the engine does, and calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class LifeCycle
    {
        internal enum Message { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit, OnApplicationPause, OnApplicationFocus, OnTransformParentChanged, OnTransformChildrenChanged, OnRectTransformDimensionsChange, OnBeforeTransformParentChanged, Count }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, MethodInfo[]> s_Cache = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Named = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            lock (s_Named)
            {
                if (s_Named.TryGetValue((type, name), out MethodInfo m)) return m;
                for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(Flags))
                        if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; break; }
                    if (m != null) break;
                }
                s_Named[(type, name)] = m;
                return m;
            }
        }

        static MethodInfo[] Methods(Type type)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(type, out MethodInfo[] ms)) return ms;
                ms = new MethodInfo[(int)Message.Count];
                for (int i = 0; i < ms.Length; i++) ms[i] = Find(type, ((Message)i).ToString());
                s_Cache[type] = ms;
                return ms;
            }
        }

        internal static void Call(Behaviour b, Message message, object arg = null)
        {
            MethodInfo mi = Methods(b.GetType())[(int)message];
            if (mi == null) return;
            object result = Invoke(b, mi, arg);
            // Any message that returns an IEnumerator is run as a coroutine here; Unity does that
            // for Start but logs a script error for an Update that is a coroutine.
            if (result is IEnumerator routine && b is MonoBehaviour mb && !mb.m_Destroyed)
                mb.StartCoroutine(routine);
        }

        static object Invoke(object target, MethodInfo mi, object arg)
        {
            try
            {
                return mi.Invoke(target, mi.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
