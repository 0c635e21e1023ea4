using System.IO;
using pure.cpp;
using UnityEngine;

namespace pure.utils.fileTools
{
    /// <summary>
    /// The game's folders and plain file access. Stream assets are read from
    /// Application.streamingAssetsPath (through the native reader, as inside a package); the game's
    /// own files live under Application.persistentDataPath: cache/ (downloaded assets and version
    /// files), runtime/ (local data, logs) and save/ (account records). Every folder path but
    /// persistentPath ends with '/'.
    /// </summary>
    public static class FileTools
    {
        public static string persistentPath
        {
            get { return Application.persistentDataPath; }
        }

        public static string persistentCachePath
        {
            get { return persistentPath + "/cache/"; }
        }

        public static string persistentRuntimePath
        {
            get { return persistentPath + "/runtime/"; }
        }

        public static string persistentSavePath
        {
            get { return persistentPath + "/save/"; }
        }

        public static string streamAssetAssetsPath
        {
            get { return Application.streamingAssetsPath + "/"; }
        }

        public static string wwwStreamingAssetsPath
        {
            get { return to_url(streamAssetAssetsPath); }
        }

        public static string wwwPersistentCachePath
        {
            get { return to_url(persistentCachePath); }
        }

        static string to_url(string path)
        {
            return path.Contains("://") ? path : "file://" + path;
        }

        /// <summary>Creates the persistent folders.</summary>
        public static void Start()
        {
            Directory.CreateDirectory(persistentCachePath);
            Directory.CreateDirectory(persistentRuntimePath);
            Directory.CreateDirectory(persistentSavePath);
        }

        /// <summary>The name without folder and extension: "Assets/Lua/Main.lua" gives "Main".</summary>
        public static string GetFileName(this string path)
        {
            if (string.IsNullOrEmpty(path))
                return string.Empty;
            return Path.GetFileNameWithoutExtension(path.Replace('\\', '/'));
        }

        /// <summary>The folder part of a file path.</summary>
        public static string GetFolder(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public static bool ReadFile(string path, out byte[] bytes)
        {
            if (!File.Exists(path))
            {
                bytes = null;
                return false;
            }
            bytes = File.ReadAllBytes(path);
            return true;
        }

        /// <summary>Writes the file whole, creating its folder.</summary>
        public static void WriteFile(string path, byte[] bytes)
        {
            var folder = GetFolder(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>A file of the stream assets or of the persistent cache.</summary>
        public static bool ReadAsset(StoragePath storage, string file, out byte[] bytes)
        {
            if (storage == StoragePath.Stream)
                return CppFileTools.ReadAsset(streamAssetAssetsPath, file, out bytes);
            return ReadFile(persistentCachePath + file, out bytes);
        }
    }
}
