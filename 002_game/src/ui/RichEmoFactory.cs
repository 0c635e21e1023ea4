/*
 * Maps emoticon keys to icon asset names, filled from Lua tables.
 */
using System.Collections.Generic;
using pure.lua;
using XLua;

namespace game.ui
{
    [LuaCallCSharp, LuaNameSpace]
    public static class RichEmoFactory
    {
        private static Dictionary<string, string> key_assets = new Dictionary<string, string>();

        [BlackList]
        public static void Register(string k, string v)
        {
            // The first value for a key wins; later registrations of the same key are ignored.
            if (!key_assets.ContainsKey(k))
            {
                key_assets.Add(k, v);
            }
        }

        [LuaNameSpace]
        public static void ParseLua(LuaTable[] tables)
        {
            for (var i = 0; i < tables.Length; i++)
            {
                var v = tables[i];
                // Each table supplies its key from the "key" field and its asset from the "icon"
                // field.
                v.Get("key", out string k);
                v.Get("icon", out string icon);
                Register(k, icon);
            }
        }
    }
}
