using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace pure.utils.json
{
    /// <summary>
    /// A JSON value: object, array or a primitive (string, number, boolean). A JSON null is held
    /// as a C# null. Primitives convert implicitly from and to string, int, long, float, double and
    /// bool, so nodes are read as (string)jo["id"] and written as jo["version"] = 2. The indexers
    /// of a primitive throw; an object's string indexer gives null for a missing key.
    /// </summary>
    public abstract class JsonNode : IEnumerable
    {
        public abstract JsonValueType valueType { get; }

        public virtual int Count
        {
            // Primitives report 0; only objects and arrays override it.
            get { return 0; }
        }

        public virtual JsonNode this[string key]
        {
            get { throw new InvalidOperationException($"{valueType} has no key '{key}'"); }
            set { throw new InvalidOperationException($"{valueType} has no key '{key}'"); }
        }

        public virtual JsonNode this[int index]
        {
            get { throw new InvalidOperationException($"{valueType} has no index {index}"); }
            set { throw new InvalidOperationException($"{valueType} has no index {index}"); }
        }

        public virtual bool ContainsKey(string key)
        {
            return false;
        }

        public virtual void Add(string key, JsonNode value)
        {
            throw new InvalidOperationException($"{valueType} can not add key '{key}'");
        }

        public virtual void Add(JsonNode value)
        {
            throw new InvalidOperationException($"{valueType} can not add an item");
        }

        public bool boolVal
        {
            // Goes through the bool conversion, so an object or array throws InvalidCastException.
            get { return (bool) this; }
        }

        public virtual IEnumerator GetEnumerator()
        {
            // A primitive enumerates nothing.
            yield break;
        }

        public static JsonNode Parse(string text)
        {
            return Json.Parse(text);
        }

        /// <summary>
        /// Compact text.
        /// </summary>
        public override string ToString()
        {
            return ToString(0);
        }

        /// <summary>
        /// indent is the number of spaces per level; 0 writes compact text on one line.
        /// </summary>
        public string ToString(int indent)
        {
            var sb = new StringBuilder();
            Write(sb, indent, 0);
            return sb.ToString();
        }

        internal abstract void Write(StringBuilder sb, int indent, int level);

        internal static void Write(JsonNode node, StringBuilder sb, int indent, int level)
        {
            // JSON null is held as a C# null, so a null child is written as null.
            if (node == null)
                sb.Append("null");
            else
                node.Write(sb, indent, level);
        }

        internal static void NewLine(StringBuilder sb, int indent, int level)
        {
            // An indent of 0 or less writes compact text with no line breaks. With indent 2 at
            // level 3 this writes a newline and 6 spaces.
            if (indent <= 0) return;
            sb.Append('\n');
            sb.Append(' ', indent * level);
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int) c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }

            sb.Append('"');
        }

        private object primitive
        {
            get
            {
                var v = this as JsonValue;
                // Only a JsonValue holds a primitive; an object or array throws
                // InvalidCastException.
                if (v == null)
                    throw new InvalidCastException($"{valueType} is not a primitive value");
                return v.value;
            }
        }

        public static implicit operator JsonNode(string value)
        {
            // A null string gives a null node, which is JSON null.
            return value == null ? null : new JsonValue(value);
        }

        public static implicit operator JsonNode(int value)
        {
            // Widened to long, so every integer made by these conversions is held as a long.
            return new JsonValue((long) value);
        }

        public static implicit operator JsonNode(long value)
        {
            return new JsonValue(value);
        }

        public static implicit operator JsonNode(double value)
        {
            return new JsonValue(value);
        }

        public static implicit operator JsonNode(bool value)
        {
            return new JsonValue(value);
        }

        /// <summary>
        /// A null node gives null; numbers and booleans give their invariant text, an object or
        /// array its compact JSON text.
        /// </summary>
        public static implicit operator string(JsonNode node)
        {
            if (node == null) return null;
            if (!(node is JsonValue)) return node.ToString();
            var v = node.primitive;
            if (v is bool b) return b ? "true" : "false";
            // Invariant culture keeps the decimal point, so 1.5 reads "1.5" in any locale.
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public static implicit operator int(JsonNode node)
        {
            // Convert.ToInt32 rounds a double to the nearest integer, halves to even (2.5 gives 2,
            // 3.5 gives 4). It throws OverflowException outside the int range.
            return Convert.ToInt32(Number(node), CultureInfo.InvariantCulture);
        }

        public static implicit operator long(JsonNode node)
        {
            return Convert.ToInt64(Number(node), CultureInfo.InvariantCulture);
        }

        public static implicit operator float(JsonNode node)
        {
            return Convert.ToSingle(Number(node), CultureInfo.InvariantCulture);
        }

        public static implicit operator double(JsonNode node)
        {
            return Convert.ToDouble(Number(node), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// true/false, or the strings "true"/"false", or a number (non-zero is true).
        /// </summary>
        public static implicit operator bool(JsonNode node)
        {
            if (node == null)
                throw new InvalidCastException("null is not a boolean");
            var v = node.primitive;
            // bool.Parse ignores case and surrounding white space; any other text throws
            // FormatException.
            if (v is string s) return bool.Parse(s);
            // For a number, zero is false and any other value is true.
            return Convert.ToBoolean(v, CultureInfo.InvariantCulture);
        }

        private static object Number(JsonNode node)
        {
            if (node == null)
                throw new InvalidCastException("null is not a number");
            var v = node.primitive;
            // Numbers sent as text ("12") are accepted; the conversion throws for other text.
            if (v is string s)
                return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
            return v;
        }
    }

    /// <summary>
    /// A string, number (long when integral, else double) or boolean.
    /// </summary>
    public sealed class JsonValue : JsonNode
    {
        internal readonly object value;

        internal JsonValue(object value)
        {
            this.value = value;
        }

        public override JsonValueType valueType
        {
            get
            {
                // Anything that is neither a string nor a bool counts as a number.
                if (value is string) return JsonValueType.String;
                if (value is bool) return JsonValueType.Boolean;
                return JsonValueType.Number;
            }
        }

        internal override void Write(StringBuilder sb, int indent, int level)
        {
            switch (value)
            {
                case string s:
                    WriteString(sb, s);
                    break;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    break;
                case double d:
                    // "R" writes enough digits to parse back to the same double. NaN and
                    // infinities have no JSON form and are written as null.
                    sb.Append(double.IsNaN(d) || double.IsInfinity(d) ? "null" : d.ToString("R", CultureInfo.InvariantCulture));
                    break;
                default:
                    // Integers, held as long, are written in invariant form.
                    sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
            }
        }
    }
}
