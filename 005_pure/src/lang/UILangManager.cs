using System;
using System.Collections.Generic;
using System.Text;
using pure.native;
using UnityEngine;
using XLua;

namespace pure.lang
{
    /// <summary>
    /// The UI language pack: words, and per-language sprites, audio and oversize images by key.
    /// A pack (Assets/Res/Lang/{lang}/data.bytes) is UTF-8 text: section lines [words], [sprites],
    /// [audios] or [oversizes], then one "key=value" entry per line ("\n" in a value is a line
    /// break); blank lines and lines starting with '#' are skipped. The language comes from the
    /// host's start data ("lang"), zh_cn by default; the words also go into a Lua module (xlang
    /// unless SetLua names another) as module[key] = word, with numeric keys as numbers.
    /// </summary>
    public static class UILangManager
    {
        public const string DEFAULT_LANG = "zh_cn";
        private const string ROOT = "Assets/Res/Lang/";

        private static readonly Dictionary<string, string> words = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> sprites = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> audios = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> oversizes = new Dictionary<string, string>();
        private static string s_lua = "xlang";

        /// <summary>The language of the parsed pack, null before one is parsed.</summary>
        public static string currentLang { get; private set; }

        /// <summary>Starts with no pack.</summary>
        public static void Init()
        {
            lock (words)
            {
                words.Clear();
                sprites.Clear();
                audios.Clear();
                oversizes.Clear();
                currentLang = null;
            }
        }

        public static string GetLangSetting()
        {
            var info = NativeManager.sdkInfo;
            if (info != null && info.ContainsKey("lang"))
            {
                var lang = (string) info["lang"];
                if (!string.IsNullOrEmpty(lang))
                    return lang.ToLower();
            }
            return DEFAULT_LANG;
        }

        public static string GetUILangFile(string lang)
        {
            return ROOT + lang + "/data.bytes";
        }

        public static string GetSenstivieFile(string lang)
        {
            return ROOT + lang + "/sensitive.txt";
        }

        public static void Parse(string lang, byte[] bytes)
        {
            var text = Encoding.UTF8.GetString(bytes);
            lock (words)
            {
                words.Clear();
                sprites.Clear();
                audios.Clear();
                oversizes.Clear();
                Dictionary<string, string> section = words;
                foreach (var raw in text.Split('\n'))
                {
                    var line = raw.TrimEnd('\r').TrimStart('\uFEFF');
                    if (line.Trim().Length == 0 || line.StartsWith("#"))
                        continue;
                    if (line.StartsWith("[") && line.TrimEnd().EndsWith("]"))
                    {
                        switch (line.Trim().Trim('[', ']').ToLower())
                        {
                            case "words": section = words; break;
                            case "sprites": section = sprites; break;
                            case "audios": section = audios; break;
                            case "oversizes": section = oversizes; break;
                            default: throw new FormatException($"lang {lang}: unknown section {line}");
                        }
                        continue;
                    }
                    var eq = line.IndexOf('=');
                    if (eq <= 0)
                        throw new FormatException($"lang {lang}: bad line {line}");
                    section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
                }
                currentLang = lang;
            }
        }

        public static string GetWord(string key)
        {
            string word;
            lock (words)
                return key != null && words.TryGetValue(key, out word) ? word : string.Empty;
        }

        public static string GetWord(int key)
        {
            return GetWord(key.ToString());
        }

        public static bool FindSprite(string key, out string path)
        {
            return find(sprites, key, out path);
        }

        public static bool FindAudio(string key, out string path)
        {
            return find(audios, key, out path);
        }

        public static bool FindOversize(string key, out string url)
        {
            return find(oversizes, key, out url);
        }

        static bool find(Dictionary<string, string> table, string key, out string value)
        {
            lock (words)
            {
                value = null;
                return key != null && table.TryGetValue(key, out value);
            }
        }

        /// <summary>Names the Lua module the words go into.</summary>
        public static void SetLua(string module)
        {
            s_lua = module;
        }

        public static void SetupLuaLang(params LuaEnv[] envs)
        {
            foreach (var env in envs)
            {
                if (env == null)
                    continue;
                var module = env.DoString<LuaTable>($"return require('{s_lua}')", "UILangManager");
                if (module == null)
                    continue;
                lock (words)
                {
                    foreach (var kv in words)
                    {
                        long n;
                        if (long.TryParse(kv.Key, out n))
                            module.Set(n, kv.Value);
                        else
                            module.Set(kv.Key, kv.Value);
                    }
                }
            }
        }

        /// <summary>Gives every language element under root the word of its key in the current pack.</summary>
        public static void RestoreUILange(Transform root)
        {
            if (!root)
                return;
            foreach (var element in root.GetComponentsInChildren<ILangElement>(true))
            {
                if (element.multiLang && !string.IsNullOrEmpty(element.langKey))
                    element.Restore(GetWord(element.langKey));
            }
        }
    }
}
