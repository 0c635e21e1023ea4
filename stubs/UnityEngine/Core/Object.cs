// Unity stand-in: Object, the base of every engine object: instance ids, names, Instantiate (a copy),
// Destroy (at the end of the frame), DestroyImmediate, DontDestroyOnLoad and the destroyed-is-null test.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;
        internal readonly int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value;
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => m_InstanceID;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other)
        {
            if (other == null) return m_Destroyed;
            return other is Object o && this == o;
        }

        public override int GetHashCode() => m_InstanceID;

        public override string ToString() => $"{name} ({GetType().FullName})";

        // ---- Instantiate -------------------------------------------------------------------------

        public static Object Instantiate(Object original) => Clone(original, null, true, false, default, default);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace, false, default, default);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

        static Object Clone(Object original, Transform parent, bool worldStays, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // MemberwiseClone is shallow, so arrays, lists and other reference fields stay
                // shared with the original; Unity's Instantiate copies the serialized data
                // instead.
                var copy = (Object)original.MemberwiseClone();
                typeof(Object).GetField(nameof(m_InstanceID), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .SetValue(copy, System.Threading.Interlocked.Increment(ref s_NextInstanceId));
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = ObjectCloner.CloneTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null) t.SetParentSilently(parent, worldStays);
            if (placed)
            {
                t.position = position;
                t.rotation = rotation;
            }
            clone.ActivateTreeAfterClone();
            return original is GameObject ? clone : map[original];
        }

        // ---- Destroy -----------------------------------------------------------------------------

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoopStandIn.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless it is
        /// true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow() => m_Destroyed = true;

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // Unity only warns and does nothing when the object is not a root; here the whole tree
            // of its root is marked instead.
            go.transform.root.gameObject.MarkDontDestroyOnLoad();
        }

        // ---- Find --------------------------------------------------------------------------------

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in FindLive(typeof(T), false)) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] FindObjectsOfType(Type type) => new List<Object>(FindLive(type, false)).ToArray();

        internal static IEnumerable<Object> FindLive(Type type, bool includeInactive)
        {
            foreach (GameObject go in GameObject.AllInHierarchyOrder())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
                    yield return c;
                }
            }
        }
    }
}
