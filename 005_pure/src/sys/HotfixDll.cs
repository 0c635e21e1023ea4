/*
 * Loads hotfix assemblies from bytes and keeps them for lookup by name. For each requested name it
 * reads the persisted copy listed in caches, which GamePrelogin fills. When there is no record, it
 * reads the copy in streaming assets instead. Each result is loaded with Assembly.Load and
 * appended to hotAssemblies, which TryGet searches.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using pure.cpp;
using pure.utils.fileTools;
using UnityEngine;

namespace pure.sys
{
    public static class HotfixDll
    {
        public const string HOTFIX = "hotfix";
        public const string METADATA = "metadata";

        internal static Dictionary<string, AssemblyCache> caches;

        public static readonly List<Assembly> hotAssemblies = new List<Assembly>();

        /// <summary>
        /// A linear search by simple assembly name; the first match wins.
        /// </summary>
        public static bool TryGet(string n, out Assembly a)
        {
            if (hotAssemblies != null)
            {
                foreach (var assembly in hotAssemblies)
                {
                    if (assembly.GetName().Name == n)
                    {
                        a = assembly;
                        return true;
                    }
                }
            }

            a = null;
            return false;
        }

        /// <summary>
        /// Returns false when caches was never set or has no entry for id.
        /// </summary>
        static bool get_cache(string id, out AssemblyCache c)
        {
            c = null;
            return caches != null && caches.TryGetValue(id, out c);
        }

        private static void load_assembly(IEnumerable<string> assemblies)
        {
            foreach (var assembly in assemblies)
            {
                // This relative path is both the cache key and the file path under the cache root
                // or streaming assets.
                var full = "asm/hotfix/" + assembly + ".bytes";
                byte[] buffer;
                AssemblyCache a;

                if (get_cache(full, out a))
                {
                    // Persisted copies carry the record's hash after the path, for example
                    // cacheRoot/asm/hotfix/Game.bytes.<hash>.
                    if (!FileTools.ReadFile(string.Format("{0}/{1}.{2}", GamePrelogin.cacheRoot, full, a.hash), out buffer))
                    {
                        throw new Exception(string.Format("read persit {0}.{1} fail", full, a.hash));
                    }
                }
                else
                {
                    if (!CppFileTools.ReadAsset(FileTools.streamAssetAssetsPath, full, out buffer))
                    {
                        throw new Exception(string.Format("read stream {0} fail", full));
                    }
                }

                // A failure throws and stops the loop; assemblies loaded before it stay in
                // hotAssemblies.
                Assembly loaded = Assembly.Load(buffer);
                if (loaded == null)
                {
                    throw new Exception(string.Format("Assembly [{0}] from buffer fail", assembly));
                }

                hotAssemblies.Add(loaded);
            }
        }

        public static void Load(string[] assemblies)
        {
            load_assembly(assemblies);
        }
    }
}
