// Unity stand-in: scenes. The stand-in keeps the list of loaded scenes (names/paths only: a scene file
// brings no content here); loading adds a scene (Single mode first unloads the others, destroying their
// objects except those given to DontDestroyOnLoad); the async forms complete on the next frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;
        internal SceneManager.SceneData Data => SceneManager.Find(m_Handle);
        public string name => Data?.name;
        public bool isLoaded => Data != null && Data.loaded;

        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            GetRootGameObjects(list);
            return list.ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            foreach (GameObject go in GameObject.Roots())
                if (go.m_Scene.m_Handle == m_Handle) rootGameObjects.Add(go);
        }

        public static bool operator ==(Scene lhs, Scene rhs) => lhs.m_Handle == rhs.m_Handle;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.m_Handle != rhs.m_Handle;
        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
    }

    public class SceneManager
    {
        internal sealed class SceneData
        {
            public int handle;
            public string name;
            public string path;
            public int buildIndex = -1;
            public bool loaded;
        }

        static readonly List<SceneData> s_Scenes = new List<SceneData>();
        static int s_NextHandle;
        static SceneData s_Active;
        static SceneData s_DontDestroyOnLoad;


        static Scene Wrap(SceneData d) => new Scene { m_Handle = d?.handle ?? 0 };

        internal static SceneData Find(int handle)
        {
            if (handle == 0) return null;
            if (s_DontDestroyOnLoad != null && s_DontDestroyOnLoad.handle == handle) return s_DontDestroyOnLoad;
            return s_Scenes.Find(s => s.handle == handle);
        }

        static SceneData NewScene(string pathOrName)
        {
            string name = Path.GetFileNameWithoutExtension(pathOrName);
            return new SceneData { handle = ++s_NextHandle, name = name, path = pathOrName.Contains("/") ? pathOrName : name, loaded = true };
        }

        internal static Scene DontDestroyOnLoadScene
        {
            get
            {
                s_DontDestroyOnLoad ??= new SceneData { handle = ++s_NextHandle, name = "DontDestroyOnLoad", path = "", loaded = true };
                return Wrap(s_DontDestroyOnLoad);
            }
        }

        public static int sceneCount => s_Scenes.Count;

        public static Scene GetActiveScene()
        {
            if (s_Active == null)
            {
                s_Active = NewScene("Main");
                s_Active.buildIndex = 0;
                s_Scenes.Add(s_Active);
            }
            return Wrap(s_Active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            SceneData d = scene.Data;
            if (d == null || !d.loaded || d == s_DontDestroyOnLoad) return false;
            s_Active = d;
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= s_Scenes.Count) throw new ArgumentException("Invalid scene index");
            return Wrap(s_Scenes[index]);
        }

        public static Scene GetSceneByPath(string scenePath)
            => Wrap(s_Scenes.Find(s => string.Equals(s.path, scenePath, StringComparison.OrdinalIgnoreCase)));
        /// <summary>
        /// Any name is accepted and becomes a scene, unlike Unity, which logs an error and returns
        /// null for a scene that is not in the build settings.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            PlayerLoopStandIn.NextFrame(() =>
            {
                Load(sceneName, mode);
                op.Complete();
            });
            return op;
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            GetActiveScene();
            if (mode == LoadSceneMode.Single)
                foreach (SceneData d in s_Scenes.ToArray()) Unload(d);
            SceneData scene = NewScene(sceneName);
            s_Scenes.Add(scene);
            if (mode == LoadSceneMode.Single || s_Active == null) SetActiveScene(Wrap(scene));
        }


        /// <summary>
        /// Unloading the only loaded scene is allowed here and leaves no active scene, unlike
        /// Unity, which refuses to unload the last loaded scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneData d = scene.Data;
            if (d == null || !s_Scenes.Contains(d)) return null;
            var op = new AsyncOperation();
            PlayerLoopStandIn.NextFrame(() =>
            {
                Unload(d);
                op.Complete();
            });
            return op;
        }

        static void Unload(SceneData d)
        {
            if (!s_Scenes.Remove(d)) return;
            foreach (GameObject go in Wrap(d).GetRootGameObjects()) go.DestroyNow();
            d.loaded = false;
            if (s_Active == d) s_Active = s_Scenes.Count > 0 ? s_Scenes[0] : null;
        }

    }
}
