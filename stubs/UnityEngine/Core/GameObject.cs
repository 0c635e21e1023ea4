// Unity stand-in: GameObject, a named node holding a Transform and components; activity drives the
// MonoBehaviour lifecycle (Awake, OnEnable, OnDisable) as in the engine.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        bool m_ActiveSelf = true;
        internal Scene m_Scene;
        // the root of a prefab asset: its tree is in no scene, so not active in the hierarchy
        internal bool m_Asset;

        /// <summary>
        /// Any int is kept here; Unity logs an error and refuses a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Scene = SceneManager.GetActiveScene();
            bool rect = Array.Exists(components, t => t == typeof(RectTransform));
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Transform = t;
            m_Components.Add(t);
            s_All.Add(this);
            foreach (Type c in components)
                if (c != typeof(RectTransform) && c != typeof(Transform)) AddComponent(c);
        }
        public Transform transform => m_Transform;
        public Scene scene => m_Scene;

        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_Asset) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object this just returns, unlike Unity, which throws
            // MissingReferenceException.
            if (m_ActiveSelf == value || m_Destroyed) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) ActivityChanged(now);
        }

        internal void SetActiveSilently(bool value) => m_ActiveSelf = value;

        // the whole subtree (that has activeSelf) changed activeInHierarchy to 'now'
        internal void ActivityChanged(bool now)
        {
            if (PlayerLoopStandIn.s_SuspendActivation > 0) return;
            if (now)
            {
                foreach (Component c in m_Components.ToArray())
                    if (c is Behaviour b && !c.m_Destroyed && gameObjectStillActive()) b.OnActivated();
            }
            else
            {
                foreach (Component c in m_Components.ToArray())
                    if (c is Behaviour b && !c.m_Destroyed) b.OnDeactivated();
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) child.m_GameObject.ActivityChanged(now);
        }

        bool gameObjectStillActive() => activeInHierarchy;

        // after Instantiate: run Awake/OnEnable on the clone's active objects
        internal void ActivateTreeAfterClone()
        {
            if (activeInHierarchy) ActivityChanged(true);
        }

        internal void MarkDontDestroyOnLoad()
        {
            foreach (GameObject go in SubTree()) go.m_Scene = SceneManager.DontDestroyOnLoadScene;
        }

        internal IEnumerable<GameObject> SubTree()
        {
            yield return this;
            foreach (Transform child in m_Transform.m_Children.ToArray())
                foreach (GameObject go in child.m_GameObject.SubTree())
                    yield return go;
        }

        internal static IEnumerable<GameObject> AllInHierarchyOrder()
        {
            foreach (GameObject root in s_All.ToArray())
            {
                if (root.m_Destroyed || root.m_Transform.m_Parent != null) continue;
                foreach (GameObject go in root.SubTree()) yield return go;
            }
        }

        internal static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in s_All.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null) yield return go;
        }

        internal static void ForgetAll() => s_All.Clear();

        // ---- components --------------------------------------------------------------------------

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// No [DisallowMultipleComponent] check is made here, so a second component of such a type
        /// is added; Unity refuses it.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                    ReplaceTransform(new RectTransform());
                return componentType == typeof(Transform) ? null : m_Transform;
            }
            var c = (Component)CreateComponent(componentType);
            AttachComponent(c);
            if (c is Behaviour b && PlayerLoopStandIn.s_SuspendActivation == 0 && activeInHierarchy) b.OnActivated();
            return c;
        }

        internal static object CreateComponent(Type type)
        {
            if (type.IsAbstract) throw new ArgumentException($"Cannot add component of abstract type {type}");
            object c = Activator.CreateInstance(type, true);
            ObjectCloner.FillSerializedNulls(c);
            return c;
        }

        internal void AttachComponent(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb) PlayerLoopStandIn.Register(mb);
        }

        internal void ReplaceTransform(Transform t)
        {
            Transform old = m_Transform;
            t.m_GameObject = this;
            t.CopyFrom(old);
            int i = m_Components.IndexOf(old);
            m_Components[i] = t;
            m_Transform = t;
            old.m_Destroyed = true;
        }

        internal void RemoveComponent(Component c) => m_Components.Remove(c);

        /// <summary>
        /// A destroyed GameObject still answers here, unlike Unity, which throws
        /// MissingReferenceException.
        /// </summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) results.Add(t);
        }

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in SubTree())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            foreach (GameObject go in SubTree())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && c is T t) result.Add(t);
            }
        }
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (!includeInactive && !go.activeInHierarchy) continue;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T), false);
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInParent(includeInactive, list);
            return list.ToArray();
        }
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                    if (!c.m_Destroyed && c is T x) results.Add(x);
            }
        }


        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            if (activeInHierarchy) ActivityChanged(false);
            foreach (GameObject go in SubTree())
            {
                foreach (Component c in go.m_Components.ToArray())
                    if (c is Behaviour b) b.OnDestroyed();
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            m_Transform.m_Parent?.m_Children.Remove(m_Transform);
            s_All.RemoveAll(g => g.m_Destroyed);
        }
    }


    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }
}
