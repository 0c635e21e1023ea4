// Unity stand-in: asset bundles, TextAsset, Resources. There is no engine bundle format here: a bundle
// is a folder (or a file, which holds no assets), and each file in the folder is an asset named by its
// file name without extension: "*.shader" files are shaders (Shader.Find of the name their source
// declares, `Shader "Pure/Hud/Image"`, else of the file name), "*.prefab" files are blank placeholder
// UI GameObjects (the art is not shipped; an optional JSON {"children": [{"name": .., "children": ..}]}
// gives the named children the code looks up), "*.wav" files are blank placeholder AudioClips,
// "*.asset" files are ScriptableObjects
// written as JSON {"type": "Namespace.Type, assembly", "fields": {name: value}} (a field value that is
// itself such an object is another ScriptableObject), every other file is a TextAsset of its bytes.
// Loads complete at once; the async forms are done on return.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        readonly List<Object> m_Assets = new List<Object>();

        AssetBundle(string name) { this.name = name; }

        public static AssetBundle LoadFromFile(string path)
        {
            AssetBundle b = null;
            if (Directory.Exists(path))
            {
                b = new AssetBundle(Path.GetFileName(path.TrimEnd('/', '\\')));
                foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                    b.m_Assets.Add(LoadAsset(f));
            }
            else if (File.Exists(path)) b = new AssetBundle(Path.GetFileName(path));
            if (b == null) Debug.LogError($"Unable to open archive file: {path}");
            else s_Loaded.Add(b);
            return b;
        }

        static Object LoadAsset(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".shader":
                    Match declared = Regex.Match(File.ReadAllText(file), "^\\s*Shader\\s+\"([^\"]+)\"");
                    return Shader.Find(declared.Success ? declared.Groups[1].Value : name);
                case ".prefab":
                    // a prefab asset lives outside the scenes: active as authored, but not active in
                    // the hierarchy (out of Find; its components wake in the instances), and kept
                    // across scene loads
                    var go = new GameObject(name, typeof(RectTransform)) { m_Asset = true };
                    string text = File.ReadAllText(file);
                    if (text.Trim().Length > 0)
                        using (JsonDocument doc = JsonDocument.Parse(text))
                            AddChildren(go, doc.RootElement);
                    Object.DontDestroyOnLoad(go);
                    return go;
                case ".wav":
                    return new AudioClip { name = name };
                case ".asset":
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    {
                        Object asset = FromJson(doc.RootElement);
                        asset.name = name;
                        return asset;
                    }
                default:
                    return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
        }

        static void AddChildren(GameObject go, JsonElement e)
        {
            if (!e.TryGetProperty("children", out JsonElement children)) return;
            foreach (JsonElement c in children.EnumerateArray())
            {
                var child = new GameObject(c.GetProperty("name").GetString(), typeof(RectTransform));
                child.transform.SetParent(go.transform, false);
                AddChildren(child, c);
            }
        }

        static ScriptableObject FromJson(JsonElement e)
        {
            string typeName = e.GetProperty("type").GetString();
            Type type = Type.GetType(typeName);
            if (type == null)
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    if ((type = a.GetType(typeName.Split(',')[0].Trim())) != null) break;
            if (type == null) throw new TypeLoadException($"asset type {typeName} not found");
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            if (e.TryGetProperty("fields", out JsonElement fields))
                foreach (JsonProperty p in fields.EnumerateObject())
                {
                    FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?? throw new MissingFieldException(typeName, p.Name);
                    f.SetValue(o, p.Value.ValueKind == JsonValueKind.Object ? FromJson(p.Value) : p.Value.Deserialize(f.FieldType));
                }
            ObjectCloner.FillSerializedNulls(o);
            return o;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var req = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
            req.Complete();
            return req;
        }

        public static AssetBundle LoadFromStream(Stream stream)
        {
            if (stream == null || !stream.CanRead) return null;
            var b = new AssetBundle(stream is FileStream fs ? Path.GetFileName(fs.Name) : "stream");
            s_Loaded.Add(b);
            return b;
        }

        internal static AssetBundle FromDownload(string url)
        {
            var b = new AssetBundle(Path.GetFileName(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url));
            s_Loaded.Add(b);
            return b;
        }

        static bool NameMatches(Object asset, string name)
            => string.Equals(asset.name, name, StringComparison.OrdinalIgnoreCase)
               || string.Equals(asset.name, Path.GetFileNameWithoutExtension(name ?? ""), StringComparison.OrdinalIgnoreCase);

        public T LoadAsset<T>(string name) where T : Object
        {
            foreach (Object a in m_Assets)
                if (a is T t && NameMatches(a, name)) return t;
            return null;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            T a = LoadAsset<T>(name);
            var req = new AssetBundleRequest { allAssets = a != null ? new Object[] { a } : Array.Empty<Object>() };
            req.Complete();
            return req;
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object a in m_Assets)
                if (a is T t) list.Add(t);
            return list.ToArray();
        }

        public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object
        {
            var req = new AssetBundleRequest { allAssets = LoadAllAssets<T>() };
            req.Complete();
            return req;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object a in m_Assets)
                    if (!(a is Shader)) a.m_Destroyed = true;
            m_Assets.Clear();
            s_Loaded.Remove(this);
            m_Destroyed = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object[] allAssets { get; internal set; } = Array.Empty<Object>();
        public Object asset => allAssets.Length > 0 ? allAssets[0] : null;
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes => (byte[])m_Bytes.Clone();
        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes);
        public override string ToString() => text;
    }

    public sealed class Resources
    {
        // every live object of the type, inactive ones included
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in Object.FindLive(typeof(T), true)) list.Add((T)o);
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            PlayerLoopStandIn.NextFrame(op.Complete);
            return op;
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
    }
}
