/*
 * Holds a JSON object's members in a dictionary for lookup and in a list of keys in
 * first-insertion order, which drives both enumeration and writing. The indexer setter is the one
 * write path, since Add delegates to it, so a key enters the list only the first time it is set.
 * Write walks that list to emit members.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace pure.utils.json
{
    /// <summary>
    /// A JSON object; keys keep the order they were added in. Enumerates KeyValuePair&lt;string,
    /// JsonNode&gt;. The setter and Add add or replace; a missing key reads as null.
    /// </summary>
    public class JsonObject : JsonNode
    {
        private readonly Dictionary<string, JsonNode> _map = new Dictionary<string, JsonNode>();
        private readonly List<string> _keys = new List<string>();

        public override JsonValueType valueType
        {
            get { return JsonValueType.Object; }
        }

        public override int Count
        {
            get { return _keys.Count; }
        }

        public override JsonNode this[string key]
        {
            get { return _map.TryGetValue(key, out var v) ? v : null; }
            set
            {
                // Re-setting an existing key changes only its value and keeps its position, so
                // _keys never holds a duplicate: setting "a", "b", then "a" again leaves the order
                // a, b.
                if (!_map.ContainsKey(key))
                    _keys.Add(key);
                _map[key] = value;
            }
        }

        public override bool ContainsKey(string key)
        {
            return _map.ContainsKey(key);
        }

        public override void Add(string key, JsonNode value)
        {
            this[key] = value;
        }

        public override IEnumerator GetEnumerator()
        {
            for (var i = 0; i < _keys.Count; i++)
            {
                var k = _keys[i];
                yield return new KeyValuePair<string, JsonNode>(k, _map[k]);
            }
        }

        internal override void Write(StringBuilder sb, int indent, int level)
        {
            sb.Append('{');
            for (var i = 0; i < _keys.Count; i++)
            {
                if (i > 0) sb.Append(',');
                NewLine(sb, indent, level + 1);
                WriteString(sb, _keys[i]);
                // A zero indent gives the compact ":" with no space; any positive indent adds one
                // after the colon.
                sb.Append(indent > 0 ? ": " : ":");
                Write(_map[_keys[i]], sb, indent, level + 1);
            }

            // An empty object writes just "{}" with nothing between the braces.
            if (_keys.Count > 0) NewLine(sb, indent, level);
            sb.Append('}');
        }
    }
}
