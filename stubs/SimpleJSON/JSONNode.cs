// Stand-in for SimpleJSON: JSON, JSONNode, JSONClass, JSONArray, JSONData; parsing through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
    }

    public abstract class JSONNode
    {
        /// <summary>
        /// Outside JSONClass and JSONArray, a key or index reads as a JSONLazyCreator here, which
        /// equals null and has an empty Value, where SimpleJSON's base node returns null itself.
        /// </summary>
        public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(); } set { } }
        public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(); } set { } }
        public virtual string Value { get { return string.Empty; } set { } }
        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        public void Add(JSONNode aItem) { Add(string.Empty, aItem); }

        public int AsInt
        {
            // Text that is not an integer falls back to AsDouble, cut toward zero, so "1.9" gives
            // 1, where SimpleJSON returns 0.
            get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (int)AsDouble; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public float AsFloat
        {
            get { return (float)AsDouble; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public double AsDouble
        {
            get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public bool AsBool
        {
            get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); }
            set { Value = value ? "true" : "false"; }
        }

        public JSONArray AsArray { get { return this as JSONArray; } }
        public JSONClass AsObject { get { return this as JSONClass; } }

        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

        // A missing key reads as a node that equals null.
        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null && a is JSONLazyCreator) return true;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }

        // The JSON text of the node.
        public override string ToString() { StringBuilder sb = new StringBuilder(); Write(sb); return sb.ToString(); }
        internal abstract void Write(StringBuilder sb);

        internal static void WriteString(StringBuilder sb, string s)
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
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        public static JSONNode Parse(string aJSON)
        {
            return From(JToken.Parse(aJSON));
        }

        static JSONNode From(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    JSONClass o = new JSONClass();
                    foreach (JProperty p in ((JObject)t).Properties()) o.Add(p.Name, From(p.Value));
                    return o;
                case JTokenType.Array:
                    JSONArray a = new JSONArray();
                    foreach (JToken e in (JArray)t) a.Add(From(e));
                    return a;
                case JTokenType.String:
                    return new JSONData((string)t);
                case JTokenType.Null:
                    return new JSONData(null);
                case JTokenType.Boolean:
                    return new JSONData((bool)t ? "true" : "false") { m_Raw = true };
                default:
                    return new JSONData(Convert.ToString(((JValue)t).Value, CultureInfo.InvariantCulture)) { m_Raw = true };
            }
        }
    }

    public class JSONClass : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> m_Items = new List<KeyValuePair<string, JSONNode>>();

        int IndexOf(string key) { return m_Items.FindIndex(kv => kv.Key == key); }

        public override JSONNode this[string aKey]
        {
            get { int i = IndexOf(aKey); return i >= 0 ? m_Items[i].Value : new JSONLazyCreator(); }
            set { Add(aKey, value); }
        }

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < m_Items.Count ? m_Items[aIndex].Value : null; }
            set { if (aIndex >= 0 && aIndex < m_Items.Count) m_Items[aIndex] = new KeyValuePair<string, JSONNode>(m_Items[aIndex].Key, value); }
        }

        public override int Count { get { return m_Items.Count; } }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (string.IsNullOrEmpty(aKey)) aKey = Guid.NewGuid().ToString();
            int i = IndexOf(aKey);
            if (i >= 0) m_Items[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
            else m_Items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
        }

        public JSONNode Remove(string aKey)
        {
            int i = IndexOf(aKey);
            if (i < 0) return null;
            JSONNode n = m_Items[i].Value;
            m_Items.RemoveAt(i);
            return n;
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { return m_Items.GetEnumerator(); }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(sb, m_Items[i].Key);
                sb.Append(':');
                m_Items[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : new JSONLazyCreator(); }
            set { if (aIndex >= 0 && aIndex < m_List.Count) m_List[aIndex] = value; else m_List.Add(value); }
        }

        public override JSONNode this[string aKey] { get { return new JSONLazyCreator(); } set { m_List.Add(value); } }
        public override int Count { get { return m_List.Count; } }
        public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }

        public IEnumerator<JSONNode> GetEnumerator() { return m_List.GetEnumerator(); }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0) sb.Append(',');
                m_List[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    // A leaf: its text, written as a number/boolean when it was parsed as one.
    public class JSONData : JSONNode
    {
        string m_Data;
        internal bool m_Raw;

        public JSONData(string aData) { m_Data = aData; }
        public JSONData(int aData) { AsInt = aData; m_Raw = true; }
        public JSONData(float aData) { AsFloat = aData; m_Raw = true; }
        public JSONData(double aData) { AsDouble = aData; m_Raw = true; }
        public JSONData(bool aData) { AsBool = aData; m_Raw = true; }

        public override string Value { get { return m_Data; } set { m_Data = value; m_Raw = false; } }

        /// <summary>
        /// Numbers and booleans from parsing or from the typed constructors are written unquoted,
        /// and setting Value turns the leaf back into a quoted string, whereas SimpleJSON's
        /// JSONData writes every value as a quoted string.
        /// </summary>
        internal override void Write(StringBuilder sb)
        {
            if (m_Data == null) sb.Append("null");
            else if (m_Raw) sb.Append(m_Data);
            else WriteString(sb, m_Data);
        }
    }

    /// <summary>
    /// Writes to this node are dropped because it keeps no parent, unlike SimpleJSON, where
    /// assigning through a missing key adds it to the owning object.
    /// </summary>
    internal class JSONLazyCreator : JSONNode
    {
        internal override void Write(StringBuilder sb) { sb.Append("null"); }
    }
}
