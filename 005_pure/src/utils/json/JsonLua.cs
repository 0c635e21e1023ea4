using System;
using System.Collections.Generic;
using pure.lua;
using XLua;

namespace pure.utils.json
{
    /// <summary>
    /// Converts between JSON nodes and Lua tables: an object becomes a table with string keys, an
    /// array a sequence from 1, and back; a table whose keys are exactly 1..n (n > 0) is an array,
    /// any other an object. Strings, numbers and booleans pass as they are; JSON null and Lua
    /// values JSON has no form for (functions, userdata) are left out.
    /// </summary>
    public static class JsonLua
    {
        /// <summary>
        /// Only an object or an array becomes a table; a string, number or boolean throws
        /// ArgumentException.
        /// </summary>
        public static LuaTable ToLua(this JsonNode node)
        {
            if (node == null)
                return null;
            var table = LuaManager.NewTable();
            switch (node.valueType)
            {
                case JsonValueType.Object:
                    foreach (KeyValuePair<string, JsonNode> kv in node)
                    {
                        var v = to_lua_value(kv.Value);
                        // A JSON null is not set, so the key is absent from the table.
                        if (v != null)
                            table.Set(kv.Key, v);
                    }
                    break;
                case JsonValueType.Array:
                    for (int i = 0; i < node.Count; i++)
                    {
                        var v = to_lua_value(node[i]);
                        // Lua sequences start at 1, so item i goes to key i + 1. A null item
                        // leaves a gap, which can change what # gives for the table.
                        if (v != null)
                            table.Set(i + 1, v);
                    }
                    break;
                default:
                    throw new ArgumentException($"a json {node.valueType} is no table");
            }
            return table;
        }

        static object to_lua_value(JsonNode node)
        {
            if (node == null)
                return null;
            var value = node as JsonValue;
            // A primitive hands over the object it holds (string, long, double or bool); an object
            // or array becomes a nested table.
            return value != null ? value.value : ToLua(node);
        }

        public static JsonNode Lua2Json(LuaTable table)
        {
            if (table == null)
                return null;
            var pairs = new List<KeyValuePair<object, object>>();
            table.ForEach<object, object>((k, v) => pairs.Add(new KeyValuePair<object, object>(k, v)));
            var length = table.Length;
            // Every key must be counted by Length, so one extra key, such as a string key beside
            // the sequence, makes the table an object. An empty table has length 0 and becomes {}.
            var isArray = length > 0 && length == pairs.Count;
            if (isArray)
            {
                foreach (var kv in pairs)
                {
                    if (!(kv.Key is long || kv.Key is int || kv.Key is double))
                    {
                        isArray = false;
                        break;
                    }
                }
            }
            if (isArray)
            {
                var items = new JsonNode[length];
                // Lua key k fills slot k - 1. A value JSON has no form for leaves that slot null,
                // which is written as null.
                foreach (var kv in pairs)
                    items[Convert.ToInt32(kv.Key) - 1] = to_json_value(kv.Value);
                var array = new JsonArray();
                foreach (var item in items)
                    array.Add(item);
                return array;
            }
            var obj = new JsonObject();
            foreach (var kv in pairs)
            {
                var v = to_json_value(kv.Value);
                // In an object such values are dropped. Keys become invariant text, so key 2 gives
                // "2" and 1.5 gives "1.5".
                if (v != null)
                    obj[Convert.ToString(kv.Key, System.Globalization.CultureInfo.InvariantCulture)] = v;
            }
            return obj;
        }

        static JsonNode to_json_value(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return s;
                case bool b: return b;
                case long l: return l;
                case int i: return i;
                case double d: return d;
                // JsonNode has no implicit conversion from float, so the value widens to double.
                case float f: return (double) f;
                case LuaTable t: return Lua2Json(t);
                // Functions, userdata and any other type have no JSON form.
                default: return null;
            }
        }
    }
}
