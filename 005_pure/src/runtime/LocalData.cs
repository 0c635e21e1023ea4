/*
 * Persistent key-value store for strings, numbers, booleans, byte arrays and Lua tables, exposed
 * to Lua. All values are kept as strings in one dictionary, loaded lazily from a file under the
 * persistent runtime path, and every read and write goes through read_file first. Any change to
 * the dictionary schedules a coroutine that, one frame later, rewrites the whole file from the
 * dictionary, so several changes in the same frame produce one write.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using pure.lua;
using pure.utils.json;
using pure.refactor.serialize;
using pure.utils.debug;
using pure.utils.fileTools;
using pure.utils.task;

namespace pure.runtime
{
    [pure.lua.LuaNameSpace]
    [XLua.LuaCallCSharp]
    public static class LocalData
    {
        static readonly string LocalDataFile = FileTools.persistentRuntimePath + "LocalData.dat";
        /// <summary>
        /// Null until first loaded. After that it is the only copy readers consult, and the file is
        /// just its serialized form.
        /// </summary>
        private static Dictionary<string, string> s_cache = null;

        static void read_file()
        {
            // Loads only once. A missing or unreadable file leaves an empty dictionary.
            if (s_cache != null) return;

            s_cache = new Dictionary<string, string>();
            if (!FileTools.ReadFile(LocalDataFile, out var bytes))
                return;
            using (ByteArray bf = new ByteArray(bytes))
            {
                // The file is a flat run of key string then value string, repeated until the bytes
                // run out, matching what write_file produces.
                while (bf.byteAvailable > 0)
                {
                    s_cache.Add(bf.ReadString(), bf.ReadString());
                }
            }
        }

        static void write(string key, string val)
        {
            read_file();
            var flush = false;
            // Writing the value already stored changes nothing and schedules no file write.
            if (s_cache.ContainsKey(key))
            {
                if (s_cache[key] != val)
                {
                    s_cache[key] = val;
                    flush = true;
                }
            }
            else
            {
                s_cache.Add(key, val);
                flush = true;
            }
            if (flush) write ();
        }

        private static CoroutineTask coroutine;

        private static void write()
        {
            // At most one write coroutine is pending at a time. While it waits, further changes
            // just update the dictionary and are picked up when it runs.
            if (coroutine == null)
            {
                coroutine = CoroutineTask.StartCoroutine(write_file());
            }
        }

        private static IEnumerator write_file()
        {
            // Waiting one frame lets every change made in the current frame reach the dictionary
            // before it is serialized.
            yield return null;
            using (var buffer = new ByteArray())
            {
                using (var enumerator = s_cache.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        buffer.WriteString(enumerator.Current.Key);
                        buffer.WriteString(enumerator.Current.Value);
                    }
                }
                FileTools.WriteFile(LocalDataFile, buffer.ToBuffer());
            }
            // Cleared after the file is written, so the next change schedules a new write.
            coroutine = null;
        }

        [LuaNameSpace]
        public static void DeleteKey(string key)
        {
            read_file();
            if (s_cache.ContainsKey(key))
            {
                s_cache.Remove(key);
                write();
            }
        }

        [LuaNameSpace]
        public static void DeleteAll()
        {
            read_file();
            if (s_cache.Count > 0)
            {
                s_cache.Clear();
                write();
            }
        }

        [LuaNameSpace]
        public static void WriteString(string key, string val)
        {
            write(key, val);
        }

        [LuaNameSpace]
        public static void WriteLua(string key, XLua.LuaTable tb)
        {
            if (tb == null) return;
            JsonLua.Lua2Json(tb);
            write(key, JsonLua.Lua2Json(tb).ToString());
        }

        [LuaNameSpace]
        public static void WriteBool(string key, bool val)
        {
            write(key, val.ToString());
        }

        [LuaNameSpace]
        public static void WriteFloat(string key, float val)
        {
            // Invariant culture keeps the decimal point fixed, so 1.5 is stored as "1.5" on any
            // device locale, matching the invariant parse in ReadFloat.
            write(key, val.ToString(CultureInfo.InvariantCulture));
        }

        [LuaNameSpace]
        public static void WriteInt(string key, int val)
        {
            write(key, val.ToString());
        }

        [LuaNameSpace]
        public static void WriteLong(string key, long val)
        {
            write(key, val.ToString());
        }

        [LuaNameSpace]
        public static void WriteDouble(string key, double val)
        {
            write(key, val.ToString(CultureInfo.InvariantCulture));
        }

        [LuaNameSpace]
        public static string ReadString(string key)
        {
            return ReadString(key, string.Empty);
        }

        public static string ReadString(string key, string defaultVal)
        {
            read_file();
            return !s_cache.TryGetValue(key, out var val) ? defaultVal : val;
        }

        [LuaNameSpace]
        public static int ReadInt(string key)
        {
            return ReadInt(key, 0);
        }

        public static int ReadInt(string key, int defautVal)
        {
            read_file();
            // Falls back to the default both when the key is absent and when the stored text is
            // not an integer. For example, a key holding "abc" reads as 0 through ReadInt(key).
            return !s_cache.TryGetValue(key, out var str) || !int.TryParse(str, out var val) ? defautVal : val;
        }

        [LuaNameSpace]
        public static float ReadFloat(string key)
        {
            return ReadFloat(key, 0);
        }

        public static float ReadFloat(string key, float defaultVal)
        {
            read_file();
            return !s_cache.TryGetValue(key, out var str) || !float.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var val) ? defaultVal : val;
        }

        [LuaNameSpace]
        public static double ReadDouble(string key)
        {
            return ReadDouble(key, 0d);
        }

        public static double ReadDouble(string key, double defaultVal)
        {
            read_file();
            return !s_cache.TryGetValue(key, out var str) || !double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var val) ? defaultVal : val;
        }

        [LuaNameSpace]
        public static long ReadLong(string key)
        {
            return ReadLong(key, 0L);
        }

        public static long ReadLong(string key, long defaultVal)
        {
            read_file();
            return !s_cache.TryGetValue(key, out var str) || !long.TryParse(str, out var val) ? defaultVal : val;
        }

        [LuaNameSpace]
        public static bool ReadBool(string key)
        {
            return ReadBool(key, false);
        }

        public static bool ReadBool(string key, bool defaultVal)
        {
            read_file();

            // bool.Parse accepts the "True"/"False" text that WriteBool stores, ignoring case. Any
            // other stored text throws FormatException instead of returning the default.
            return !s_cache.TryGetValue(key, out var val) ? defaultVal : bool.Parse(val);
        }

        [LuaNameSpace]
        public static XLua.LuaTable ReadLua(string key)
        {
            read_file();
            // A missing key, JSON that parses to null, and a parse exception all give null;
            // exceptions are logged.
            if (!s_cache.TryGetValue(key, out var val))
            {
                return null;
            }
            try
            {
                var jn = JsonNode.Parse(val);
                return jn == null ? null : JsonLua.ToLua(jn);
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
                return null;
            }
        }

        [LuaNameSpace]
        public static void WriteBuffer(string key, byte[] buf)
        {
            // Bytes are kept as Base64 text so they fit in the string dictionary, and ReadBuffer
            // decodes them back.
            var v = Convert.ToBase64String(buf);
            write(key, v);
        }

        [LuaNameSpace]
        public static byte[] ReadBuffer(string key)
        {
            read_file();
            // An empty stored string counts as no buffer and returns null, as does text that is
            // not valid Base64.
            if (!s_cache.TryGetValue(key, out var str) || string.IsNullOrEmpty(str))
                return null;
            try
            {
                return Convert.FromBase64String(str);
            }
            catch (Exception e)
            {
                GlobalLogger.Error(e);
                return null;
            }
        }
    }
}
