/*
 * Collects GameObject helpers used by the pool and other code. Destruction helpers resolve a
 * component to its GameObject, then choose between deferred and immediate destruction based on
 * play or editor state. Two lazily created base objects act as parents for pooled instances: the
 * long-life one is kept across scene loads, while the scene-life one is not and can be destroyed
 * and recreated. A static list of registered instance-id collections answers id-to-object lookups,
 * and the remaining helpers walk transform hierarchies by name, path or layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pure.utils.memory
{
    public static class GameObjectUtils
    {
        public const HideFlags DontSave = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
        public const HideFlags HideAndDontSave = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild | HideFlags.HideInHierarchy | HideFlags.HideInInspector;

        #region destroy
        static private void get_gameobject(ref UnityEngine.Object obj)
        {
            // Passing a component resolves to its whole GameObject, so Destroy and
            // DestroyImmediate remove the object rather than only the component.
            Component c = obj as Component;
            if (c && c != null) obj = c.gameObject;
        }
        static public void Destroy(UnityEngine.Object obj)
        {
            get_gameobject(ref obj);
            if (obj)
            {
                // Deferred Destroy is used while playing; outside play mode Unity does not allow
                // Destroy, so DestroyImmediate is used instead.
                if (Application.isPlaying)
                {
                    GameObject.Destroy(obj);
                }
                else
                {
                    GameObject.DestroyImmediate(obj);
                }
            }
        }

        static public void DestroyImmediate(this UnityEngine.Object obj)
        {
            if (obj == null || !obj) return;
            get_gameobject(ref obj);
            // Unlike Destroy, the choice here is editor versus player: inside the editor, even in
            // play mode, the object is destroyed immediately, while in a built player destruction
            // is deferred to the end of the frame.
            if (Application.isEditor)
                GameObject.DestroyImmediate(obj);
            else
                GameObject.Destroy(obj);
        }
        #endregion
        #region for logic code        

        static public GameObject Instantiate(GameObject prefab)
        {
            return GameObject.Instantiate<GameObject>(prefab);
        }
        /// <summary>
        /// 控制 obj的 enable
        /// </summary>
        /// <param name="obj">游戏对象</param>
        /// <param name="val">enable</param>
        static public void SetActive(GameObject obj, bool val)
        {
            if (!obj) return;
            // Skips the call when the state already matches.
            if (obj.activeSelf != val)
                obj.SetActive(val);
        }

        #endregion
        #region object api

        private static GameObject s_longlive;
        private static GameObject s_scenelife;
        /// <summary>
        /// a global object that survive after changed scene
        /// </summary>
        static public GameObject longLiveObject
        {
            get
            {
                lock (locker)
                {
                    // Unity's == treats a destroyed object as null, so a destroyed base object is
                    // recreated on the next access.
                    if (s_longlive == null)
                    {
                        s_longlive = new GameObject("LongLive Base");
                        // Keeps the long-life root, and every pooled child parked under it, alive
                        // across scene loads.
                        GameObject.DontDestroyOnLoad(s_longlive);
                    }
                    return s_longlive;
                }
            }
        }

        static public GameObject sceneLifeObject
        {
            get
            {
                lock (locker)
                {
                    if (s_scenelife == null)
                    {
                        // Not marked DontDestroyOnLoad, so a single-mode scene load destroys it
                        // together with the scene-life instances parked under it.
                        s_scenelife = new GameObject("Scene Life Base");
                    }
                    return s_scenelife;
                }
            }
        }

        static public void DestroySceneLifeObject()
        {
            if (s_scenelife)
            {
                // Clearing the field makes the next sceneLifeObject access create a fresh base;
                // until they re-resolve, pools still holding the old root destroy returned
                // objects.
                GameObject.DestroyImmediate(s_scenelife);
                s_scenelife = null;
            }
        }


        static public void SetLayRecruisive(this Transform t, int ly)
        {
            if (!t)
                return;
            t.gameObject.layer = ly;

            // Recurses depth first, so every descendant at any depth gets the layer.
            for (int i = 0; i < t.childCount; i++)
                SetLayRecruisive(t.GetChild(i), ly);
        }

        static public T GetComponentByName<T>(GameObject root, string childName) where T : class
        {
            if (!root)
            {
                return null;
            }
            return GetComponentByName<T>(root.transform, childName);
        }

        static public T GetComponentByName<T>(Transform root, string childName) where T : class
        {
            if (!root)
            {
                return null;
            }
            // Transform.Find matches a direct child name or a slash-separated path below root, not
            // a name anywhere in the hierarchy.
            var child = root.transform.Find(childName);
            if (!child)
            {
                return null;
            }

            return child.GetComponent<T>();
        }
        #endregion


        #region instance id的映射

        static object locker = new object();
        static List<scene.InstanceIdCollection_Dll> instanceCollections = new List<scene.InstanceIdCollection_Dll>();

        static public void Add(scene.InstanceIdCollection_Dll collection)
        {
            // Registering the same collection twice keeps one entry.
            if (!instanceCollections.Contains(collection))
                instanceCollections.Add(collection);
        }
        static public void Remove(scene.InstanceIdCollection_Dll collection)
        {
            instanceCollections.Remove(collection);
        }
        static bool is_active_scene(GameObject o)
        {
            // sceneCount covers the currently loaded scenes, so this tells whether the object
            // belongs to any loaded scene.
            for (int i = 0, cnt = UnityEngine.SceneManagement.SceneManager.sceneCount; i < cnt; i++)
            {
                if (o.scene == UnityEngine.SceneManagement.SceneManager.GetSceneAt(i))
                    return true;
            }
            return false;
        }

        static public bool hasInstanceIdCollect
        {
            get
            {
                // True when at least one registered collection sits in a loaded scene.
                for (int i = 0; i < instanceCollections.Count; i++)
                    if (is_active_scene(instanceCollections[i].gameObject))
                        return true;
                return false;
            }
        }

        static public T InstanceIdToObject<T>(this int instanceID) where T : UnityEngine.Object
        {
            // Collections are asked in registration order and the first that resolves the id wins;
            // returns null when none does.
            for (int i = 0; i < instanceCollections.Count; i++)
            {
                T t;
                if (instanceCollections[i].TryGet<T>(instanceID, out t))
                    return t;
            }
            return null;
        }
        #endregion

        static public T FindBone<T>(GameObject root, string bone) where T : Component
        {
            if (string.IsNullOrEmpty(bone)) return null;

            if (root)
            {
                // The search includes root itself and, with this overload, only active objects;
                // the first component whose name equals bone is returned.
                var buffer = root.GetComponentsInChildren<T>();
                for (int i = 0, imax = buffer.Length; i < imax; ++i)
                    if (buffer[i].name == bone) return buffer[i];
            }
            return null;
        }

        static public string GetFullPath(this Transform src, Transform dst = null)
        {
            var current = src;
            using (var temp = new RecycleListVO<string>())
            {
                var names = temp.list;
                // Collects names from src upward and stops before dst or after the scene root. For
                // A/B/C with src C and dst A the result is "B/C"; with dst null it is "A/B/C".
                do
                {
                    names.Add(current.name);
                    current = current.parent;
                } while (current != dst && current);

                names.Reverse();
                return string.Join("/", names.ToArray());
            }
        }

        static public void RemoveAllChildrent(this GameObject go)
        {
            if (go)
                RemoveAllChildrent(go.transform);
        }

        static public void RemoveAllChildrent(this Transform transform)
        {
            // Child 0 is taken each time because detaching shifts the remaining children down.
            int guard = 0;
            while (transform.childCount > 0)
            {
                var child = transform.GetChild(0).gameObject;
                // Detaching first makes childCount drop at once, even when Back destroys with a
                // deferred Destroy or leaves the object alone; otherwise the same child would be
                // picked again and again.
                child.transform.SetParent(null, false);
                GameObjectPool.Back(child);
                // The guard ends the loop after about a thousand children as a hard cap.
                if (guard++ > 1000)
                    break;
            }
        }

    }
}
