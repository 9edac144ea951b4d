// Stand-in for LitJson: JsonMapper and JsonData, reading and writing through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public class JsonException : Exception
    {
        public JsonException(string message, Exception inner) : base(message, inner) { }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            try
            {
                return new JsonData(JToken.Parse(json));
            }
            catch (JsonReaderException ex)
            {
                throw new JsonException("Invalid JSON: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Invalid JSON here throws Newtonsoft.Json's exception, not LitJson's JsonException, and
        /// mapping to T follows Newtonsoft.Json's rules.
        /// </summary>
        public static T ToObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }

        public static string ToJson(object obj)
        {
            JsonData d = obj as JsonData;
            return d != null ? d.ToJson() : JsonConvert.SerializeObject(obj);
        }
    }

    // A node of a parsed JSON text.
    public class JsonData
    {
        readonly JToken m_Token;

        internal JsonData(JToken token) { m_Token = token; }

        public bool IsArray { get { return m_Token is JArray; } }
        public bool IsObject { get { return m_Token is JObject; } }
        public bool IsString { get { return m_Token.Type == JTokenType.String; } }
        /// <summary>
        /// True for any integer, while LitJson keeps integers outside the int range as long, for
        /// which IsInt is false.
        /// </summary>
        public bool IsInt { get { return m_Token.Type == JTokenType.Integer; } }

        public int Count
        {
            get
            {
                if (m_Token is JArray || m_Token is JObject) return ((JContainer)m_Token).Count;
                throw new InvalidOperationException("Instance of JsonData is not a list or a dictionary");
            }
        }

        public JsonData this[int index]
        {
            get
            {
                JArray a = m_Token as JArray;
                if (a != null) return new JsonData(a[index]);
                JObject o = m_Token as JObject;
                if (o != null)
                {
                    int i = 0;
                    foreach (JProperty p in o.Properties()) { if (i++ == index) return new JsonData(p.Value); }
                    throw new ArgumentOutOfRangeException("index");
                }
                throw new InvalidOperationException("Instance of JsonData is not a list");
            }
        }

        public JsonData this[string key]
        {
            get
            {
                JObject o = m_Token as JObject;
                if (o == null) throw new InvalidOperationException("Instance of JsonData is not a dictionary");
                JToken v;
                if (!o.TryGetValue(key, out v)) throw new KeyNotFoundException(key);
                return new JsonData(v);
            }
        }

        public ICollection<string> Keys
        {
            get
            {
                List<string> keys = new List<string>();
                JObject o = m_Token as JObject;
                if (o != null) foreach (JProperty p in o.Properties()) keys.Add(p.Name);
                return keys;
            }
        }

        public static explicit operator string(JsonData data)
        {
            if (data.m_Token.Type != JTokenType.String) throw new InvalidCastException("Instance of JsonData doesn't hold a string");
            return (string)data.m_Token;
        }

        /// <summary>
        /// These casts let Newtonsoft.Json convert string, float and boolean nodes, where LitJson
        /// throws InvalidCastException unless the node holds that exact type.
        /// </summary>
        public static explicit operator int(JsonData data) { return (int)data.m_Token; }
        public static explicit operator long(JsonData data) { return (long)data.m_Token; }
        public static explicit operator double(JsonData data) { return (double)data.m_Token; }
        public static explicit operator bool(JsonData data) { return (bool)data.m_Token; }

        public string ToJson() { return m_Token.ToString(Formatting.None); }

        public override string ToString()
        {
            return m_Token.Type == JTokenType.String ? (string)m_Token : ToJson();
        }
    }
}
