/*
 * Registry of property definitions indexed both by numeric id and by string key. Init refills it,
 * and the static lookups query it, returning null, -1, "<unknown>" or false when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace pure.database.config
{
    [Serializable]
    public class PropertyData
    {
        public const string Dodge = "dodge";

        private static readonly Dictionary<string, PropertyData> keys = new();
        private static readonly Dictionary<int, PropertyData> ids = new();
        public int id;
        public string key;
        public bool runtime;
        public bool range;

        public static void Init(IList<PropertyData> list)
        {
            keys.Clear();
            ids.Clear();
            // Both ids and keys must be unique because Dictionary.Add throws on a duplicate. The
            // maps were cleared first, so a throw partway leaves them holding only the entries
            // added before it.
            for (var i = 0; i < list.Count; i++)
            {
                var old = list[i];
                ids.Add(old.id, old);
                keys.Add(old.key, old);
            }
        }

        public static PropertyData Find(string key)
        {
            return !keys.TryGetValue(key, out var best) ? null : best;
        }

        public static PropertyData Find(int id)
        {
            return !ids.TryGetValue(id, out var best) ? null : best;
        }

        public static int Key2Id(string key)
        {
            return !keys.TryGetValue(key, out var best) ? -1 : best.id;
        }

        public static string Id2Key(int id)
        {
            return !ids.TryGetValue(id, out var best) ? "<unknown>" : best.key;
        }

        public static bool Is(int id, string key)
        {
            return ids.TryGetValue(id, out var best) && best.key == key;
        }

        public static bool IsRuntime(int id)
        {
            return ids.TryGetValue(id, out var best) && best.runtime;
        }

        public static bool IsRuntime(string key)
        {
            return keys.TryGetValue(key, out var best) && best.runtime;
        }

        /// <summary>
        /// Finds the property whose key is this one's key plus "Max" and returns its id, so "hp"
        /// maps to the id of "hpMax". Unlike the other lookups, this one throws
        /// KeyNotFoundException if either entry is missing.
        /// </summary>
        public static int GetMaxProperty(int id)
        {
            var p = ids[id];
            var maxKey = p.key + "Max";
            var maxProp = keys[maxKey];
            return maxProp.id;
        }
    }
}
