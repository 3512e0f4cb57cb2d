// Stand-in for SimpleJSON (a small JSON DOM library): JSON.Parse into JSONNode trees (JSONClass objects, JSONArray
// arrays, JSONData values), indexers by key and position, Value/AsInt/AsFloat/AsDouble/AsBool/AsArray/AsObject,
// Count, Add, and ToString() writing JSON. A missing key reads as a node equal to null whose Value is "".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode : IEnumerable
    {
        public virtual JSONNode this[int index] { get { return null; } set { } }
        public virtual JSONNode this[string key] { get { return null; } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Children { get { yield break; } }

        public virtual void Add(string key, JSONNode item) { }
        public void Add(JSONNode item) { Add("", item); }
        public virtual JSONNode Remove(string key) { return null; }
        public virtual JSONNode Remove(int index) { return null; }

        public virtual int AsInt
        {
            get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? (int)v : 0; }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }
        public virtual float AsFloat
        {
            get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f; }
            set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
        }
        public virtual double AsDouble
        {
            get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0.0; }
            set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
        }
        public virtual bool AsBool
        {
            // A text that is not "true" or "false" counts as true when non-empty, except that "0"
            // gives false here. SimpleJSON treats any non-empty text, "0" included, as true.
            get { return bool.TryParse(Value, out bool v) ? v : !string.IsNullOrEmpty(Value) && Value != "0"; }
            set { Value = value ? "true" : "false"; }
        }
        public virtual JSONArray AsArray { get { return this as JSONArray; } }
        public virtual JSONClass AsObject { get { return this as JSONClass; } }

        public IEnumerator GetEnumerator() { return Children.GetEnumerator(); }

        public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
        internal abstract void Write(StringBuilder sb);

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s ?? "")
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        public static implicit operator JSONNode(string s) { return new JSONData(s); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null && (ReferenceEquals(a, null) || a is JSONLazyCreator)) return true;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static JSONNode Parse(string json) { return JSON.Parse(json); }
    }

    /// <summary>What a missing key or index reads as: equal to null, empty Value, zero numbers.</summary>
    internal sealed class JSONLazyCreator : JSONNode
    {
        /// <summary>
        /// Every assignment made through a missing key or index is dropped. These setters ignore
        /// the value, and the node keeps no link to the object or array it came from, so
        /// root["a"]["b"] = x leaves root unchanged. In SimpleJSON, the lazy creator remembers its
        /// parent and key and, on assignment, creates the missing node and attaches it.
        /// </summary>
        public override JSONNode this[int index] { get { return new JSONLazyCreator(); } set { } }
        public override JSONNode this[string key] { get { return new JSONLazyCreator(); } set { } }
        internal override void Write(StringBuilder sb) { sb.Append("null"); }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < m_List.Count ? m_List[index] : new JSONLazyCreator(); }
            set { if (index >= 0 && index < m_List.Count) m_List[index] = value; else m_List.Add(value); }
        }
        public override JSONNode this[string key] { get { return new JSONLazyCreator(); } set { m_List.Add(value); } }
        public override int Count { get { return m_List.Count; } }
        public override IEnumerable<JSONNode> Children { get { return m_List.ToArray(); } }
        public override void Add(string key, JSONNode item) { m_List.Add(item); }
        public override JSONNode Remove(int index)
        {
            if (index < 0 || index >= m_List.Count) return null;
            var n = m_List[index]; m_List.RemoveAt(index); return n;
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0) sb.Append(',');
                if (ReferenceEquals(m_List[i], null)) sb.Append("null"); else m_List[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONClass : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> m_Items = new List<KeyValuePair<string, JSONNode>>();

        private int IndexOf(string key) { return m_Items.FindIndex(p => p.Key == key); }

        public override JSONNode this[string key]
        {
            // A missing key yields a fresh JSONLazyCreator with no tie back to this object. This
            // stub reads the same as SimpleJSON, but writing into that result is lost; in
            // SimpleJSON, the creator adds the key here.
            get { int i = IndexOf(key); return i >= 0 ? m_Items[i].Value : new JSONLazyCreator(); }
            set { Add(key, value); }
        }
        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < m_Items.Count ? m_Items[index].Value : new JSONLazyCreator(); }
            set { if (index >= 0 && index < m_Items.Count) m_Items[index] = new KeyValuePair<string, JSONNode>(m_Items[index].Key, value); }
        }
        public override int Count { get { return m_Items.Count; } }
        public override IEnumerable<JSONNode> Children { get { foreach (var p in m_Items.ToArray()) yield return p.Value; } }
        public IEnumerable<string> Keys { get { foreach (var p in m_Items.ToArray()) yield return p.Key; } }

        /// <summary>Sets key to item (replacing an existing entry); an empty key appends under a fresh name.</summary>
        public override void Add(string key, JSONNode item)
        {
            if (string.IsNullOrEmpty(key)) key = Guid.NewGuid().ToString();
            int i = IndexOf(key);
            if (i >= 0) m_Items[i] = new KeyValuePair<string, JSONNode>(key, item);
            else m_Items.Add(new KeyValuePair<string, JSONNode>(key, item));
        }
        public override JSONNode Remove(string key)
        {
            int i = IndexOf(key);
            if (i < 0) return null;
            var n = m_Items[i].Value; m_Items.RemoveAt(i); return n;
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                WriteString(sb, m_Items[i].Key);
                sb.Append(':');
                if (ReferenceEquals(m_Items[i].Value, null)) sb.Append("null"); else m_Items[i].Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    /// <summary>A single value, kept as text; numbers and booleans are written without quotes.</summary>
    public class JSONData : JSONNode
    {
        private string m_Data;
        private bool m_Bare;

        public JSONData(string value) { m_Data = value ?? ""; }
        public JSONData(float value) { AsFloat = value; }
        public JSONData(double value) { AsDouble = value; }
        public JSONData(bool value) { AsBool = value; }
        public JSONData(int value) { AsInt = value; }
        internal JSONData(string text, bool bare) { m_Data = text; m_Bare = bare; }

        public override string Value { get { return m_Data; } set { m_Data = value ?? ""; m_Bare = false; } }
        public override int AsInt { get { return base.AsInt; } set { m_Data = value.ToString(CultureInfo.InvariantCulture); m_Bare = true; } }
        public override float AsFloat { get { return base.AsFloat; } set { m_Data = value.ToString("R", CultureInfo.InvariantCulture); m_Bare = true; } }
        public override double AsDouble { get { return base.AsDouble; } set { m_Data = value.ToString("R", CultureInfo.InvariantCulture); m_Bare = true; } }
        public override bool AsBool { get { return base.AsBool; } set { m_Data = value ? "true" : "false"; m_Bare = true; } }

        internal override void Write(StringBuilder sb) { if (m_Bare) sb.Append(m_Data); else WriteString(sb, m_Data); }
    }

    public static class JSON
    {
        /// <summary>Parses JSON text; null when the text is empty or not valid JSON.</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            int pos = 0;
            try
            {
                var node = ParseValue(aJSON, ref pos);
                SkipSpace(aJSON, ref pos);
                return pos == aJSON.Length ? node : null;
            }
            catch (FormatException) { return null; }
        }

        private static void SkipSpace(string s, ref int p) { while (p < s.Length && char.IsWhiteSpace(s[p])) p++; }

        private static char Next(string s, ref int p)
        {
            SkipSpace(s, ref p);
            if (p >= s.Length) throw new FormatException("unexpected end of JSON");
            return s[p];
        }

        private static JSONNode ParseValue(string s, ref int p)
        {
            char c = Next(s, ref p);
            if (c == '{')
            {
                var obj = new JSONClass();
                p++;
                if (Next(s, ref p) == '}') { p++; return obj; }
                while (true)
                {
                    if (Next(s, ref p) != '"') throw new FormatException("expected a key");
                    string key = ParseString(s, ref p);
                    if (Next(s, ref p) != ':') throw new FormatException("expected ':'");
                    p++;
                    obj.Add(key, ParseValue(s, ref p));
                    char d = Next(s, ref p); p++;
                    if (d == '}') return obj;
                    if (d != ',') throw new FormatException("expected ',' or '}'");
                }
            }
            if (c == '[')
            {
                var arr = new JSONArray();
                p++;
                if (Next(s, ref p) == ']') { p++; return arr; }
                while (true)
                {
                    arr.Add(ParseValue(s, ref p));
                    char d = Next(s, ref p); p++;
                    if (d == ']') return arr;
                    if (d != ',') throw new FormatException("expected ',' or ']'");
                }
            }
            if (c == '"') return new JSONData(ParseString(s, ref p), false);
            int start = p;
            while (p < s.Length && (char.IsLetterOrDigit(s[p]) || s[p] == '-' || s[p] == '+' || s[p] == '.')) p++;
            string word = s.Substring(start, p - start);
            if (word == "true" || word == "false") return new JSONData(word, true);
            if (word == "null") return new JSONData("null", true);
            if (word.Length > 0 && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out _)) return new JSONData(word, true);
            throw new FormatException("unexpected token '" + word + "'");
        }

        private static string ParseString(string s, ref int p)
        {
            var sb = new StringBuilder();
            p++; // opening quote
            while (true)
            {
                if (p >= s.Length) throw new FormatException("unterminated string");
                char c = s[p++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                if (p >= s.Length) throw new FormatException("unterminated escape");
                char e = s[p++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (p + 4 > s.Length) throw new FormatException("bad \\u escape");
                        sb.Append((char)int.Parse(s.Substring(p, 4), NumberStyles.HexNumber)); p += 4; break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
