using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace pure.utils.json
{
    /// <summary>
    /// A JSON array; enumerates its items.
    /// </summary>
    public class JsonArray : JsonNode
    {
        private readonly List<JsonNode> _items = new List<JsonNode>();

        public override JsonValueType valueType
        {
            get { return JsonValueType.Array; }
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override JsonNode this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public override void Add(JsonNode value)
        {
            _items.Add(value);
        }

        public void Clear()
        {
            _items.Clear();
        }

        public override IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        internal override void Write(StringBuilder sb, int indent, int level)
        {
            sb.Append('[');
            for (var i = 0; i < _items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                // Each item starts on its own line, one level deeper than the bracket. With indent
                // 0, NewLine writes nothing, so compact text has no whitespace.
                NewLine(sb, indent, level + 1);
                Write(_items[i], sb, indent, level + 1);
            }

            // An empty array gets no line break and stays "[]".
            if (_items.Count > 0) NewLine(sb, indent, level);
            sb.Append(']');
        }
    }
}
