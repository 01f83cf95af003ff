// Stand-in for the SimpleJSON package: a read-only JSON node tree parsed with System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public enum JSONNodeType
    {
        None, Object, Array, String, Number, Bool, Null
    }

    public static class JSON
    {
        // Malformed text throws (System.Text.Json.JsonException).
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
            {
                return JSONNode.From(doc.RootElement);
            }
        }
    }

    public class JSONNode
    {
        JSONNodeType tag;
        string data;
        List<JSONNode> list;
        List<string> keys;

        JSONNode(JSONNodeType tag, string data)
        {
            this.tag = tag;
            this.data = data;
        }

        internal static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONNode obj = new JSONNode(JSONNodeType.Object, null);
                    obj.list = new List<JSONNode>();
                    obj.keys = new List<string>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        int i = obj.keys.IndexOf(p.Name);
                        if (i >= 0)
                        {
                            obj.list[i] = From(p.Value);
                        }
                        else
                        {
                            obj.keys.Add(p.Name);
                            obj.list.Add(From(p.Value));
                        }
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONNode arr = new JSONNode(JSONNodeType.Array, null);
                    arr.list = new List<JSONNode>();
                    foreach (JsonElement c in e.EnumerateArray())
                        arr.list.Add(From(c));
                    return arr;
                case JsonValueKind.String: return new JSONNode(JSONNodeType.String, e.GetString());
                // A number keeps its raw source text, so ToString writes it back exactly as read
                // ("1.50" stays "1.50"). SimpleJSON instead stores a number as a double and writes
                // that double's text.
                case JsonValueKind.Number: return new JSONNode(JSONNodeType.Number, e.GetRawText());
                case JsonValueKind.True: return new JSONNode(JSONNodeType.Bool, "true");
                case JsonValueKind.False: return new JSONNode(JSONNodeType.Bool, "false");
                default: return new JSONNode(JSONNodeType.Null, null);
            }
        }

        // A missing key or index gives an empty node (tag None) whose Value is "" and numbers 0.
        public JSONNode this[string aKey]
        {
            get
            {
                int i = keys == null ? -1 : keys.IndexOf(aKey);
                return i < 0 ? new JSONNode(JSONNodeType.None, null) : list[i];
            }
        }

        // The plain text of a string, number or bool; "" for null, missing, objects and arrays.
        public string Value
        {
            get { return data ?? string.Empty; }
        }

        public double AsDouble
        {
            get
            {
                double d;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return d;
                return tag == JSONNodeType.Bool && data == "true" ? 1 : 0;
            }
        }

        public long AsInt64
        {
            get
            {
                long l;
                if (long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                    return l;
                return (long)AsDouble;
            }
        }

        public int AsInt { get { return (int)AsInt64; } }
        public short AsShort { get { return (short)AsInt64; } }

        // The node written back as compact JSON (a string node keeps its quotes).
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        void Write(StringBuilder sb)
        {
            switch (tag)
            {
                case JSONNodeType.Object:
                    sb.Append('{');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        Quote(sb, keys[i]);
                        sb.Append(':');
                        list[i].Write(sb);
                    }
                    sb.Append('}');
                    break;
                case JSONNodeType.Array:
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        list[i].Write(sb);
                    }
                    sb.Append(']');
                    break;
                case JSONNodeType.String: Quote(sb, data); break;
                case JSONNodeType.Number:
                case JSONNodeType.Bool: sb.Append(data); break;
                case JSONNodeType.Null: sb.Append("null"); break;
            }
        }

        static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
