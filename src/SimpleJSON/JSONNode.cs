/*
 * The base node of the JSON tree and its parser. Every value is kept as text (JSONData), objects
 * as JSONClass and arrays as JSONArray. Reading a missing key or index gives a JSONLazyCreator,
 * which compares equal to null and reads as an empty value, so chains such as
 * node["a"]["b"].AsInt never throw. Parse returns null for text that is not a JSON object or array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    public class JSONNode
    {
        /// <summary>
        /// On the base class and on value nodes, the indexers return a plain null rather than a
        /// placeholder, and writes to them are ignored.
        /// </summary>
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        public virtual IEnumerable<string> Keys { get { yield break; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        /// <summary>
        /// Adding without a key uses the empty key, so on an object it always appends and never
        /// replaces.
        /// </summary>
        public virtual void Add(JSONNode aItem) { Add("", aItem); }
        public virtual JSONNode Remove(string aKey) { return null; }
        public virtual JSONNode Remove(int aIndex) { return null; }
        public virtual JSONNode Remove(JSONNode aNode) { return aNode; }

        /// <summary>
        /// By default the indented form is identical to the compact one; only containers override
        /// it.
        /// </summary>
        public virtual string ToString(string aPrefix) { return ToString(); }
        public virtual void Serialize(BinaryWriter aWriter) { }

        public virtual int AsInt
        {
            get
            {
                int i;
                // The text is tried as an integer first, then as a double truncated toward zero:
                // "42" gives 42, "3.9" gives 3, "1e3" gives 1000, and "" or "abc" give 0.
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
                return (int)AsDouble;
            }
        }

        public virtual float AsFloat { get { return (float)AsDouble; } }

        public virtual double AsDouble
        {
            get
            {
                double d;
                // The invariant culture makes "1.5" parse the same on every device locale; text
                // that does not parse gives 0.0.
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
            }
        }

        public virtual bool AsBool
        {
            get
            {
                bool b;
                // "true" and "false" parse in any letter case; anything else falls back to the
                // number, so "1" is true and "0", "" or "abc" are false.
                if (bool.TryParse(Value, out b)) return b;
                return AsDouble != 0.0;
            }
        }

        public static implicit operator string(JSONNode d)
        {
            // A real null gives a null string; a placeholder gives its Value, which is the empty
            // string from the base class.
            return ReferenceEquals(d, null) ? null : d.Value;
        }

        public static implicit operator JSONNode(string s)
        {
            return s == null ? null : new JSONData(s);
        }

        /// <summary>A JSONLazyCreator, the placeholder for a missing key, equals null.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            // Placeholders count as null on either side, so node["missing"] == null holds.
            bool aNull = ReferenceEquals(a, null) || a is JSONLazyCreator;
            bool bNull = ReferenceEquals(b, null) || b is JSONLazyCreator;
            if (aNull || bNull) return aNull && bNull;
            // Two non-null nodes are equal only when they are the same object; values are never
            // compared, so two separate JSONData("1") nodes are unequal.
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            // Identity hash, matching the reference comparison used by ==.
            return base.GetHashCode();
        }

        /// <summary>
        /// Only these seven characters are escaped; other control characters and non-ASCII text are
        /// written out unchanged.
        /// </summary>
        internal static string Escape(string aText)
        {
            var sb = new StringBuilder();
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null) return null;
            int pos = 0;
            try
            {
                SkipSpace(aJSON, ref pos);
                // The root must be an object or an array: bare "5" or "\"x\"" yields null.
                if (pos >= aJSON.Length || (aJSON[pos] != '{' && aJSON[pos] != '[')) return null;
                JSONNode root = ParseValue(aJSON, ref pos);
                SkipSpace(aJSON, ref pos);
                // Text after the root, as in "{}x", makes the entire parse return null.
                return pos == aJSON.Length ? root : null;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
        }

        /// <summary>
        /// Peeks at the next non-space character without consuming it; callers advance pos
        /// themselves, and running out of input throws.
        /// </summary>
        static char Next(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos >= s.Length) throw new FormatException("Unexpected end of JSON");
            return s[pos];
        }

        static JSONNode ParseValue(string s, ref int pos)
        {
            char c = Next(s, ref pos);
            if (c == '{')
            {
                var obj = new JSONClass();
                pos++;
                if (Next(s, ref pos) == '}') { pos++; return obj; }
                while (true)
                {
                    // Keys must be quoted, so a trailing comma such as {"a":1,} fails here on the
                    // '}'.
                    if (Next(s, ref pos) != '"') throw new FormatException("Expected a key");
                    string key = ParseString(s, ref pos);
                    if (Next(s, ref pos) != ':') throw new FormatException("Expected ':'");
                    pos++;
                    // Duplicate keys go through Add, so {"a":1,"a":2} keeps a single entry "a"
                    // with value "2", at the first one's position.
                    obj.Add(key, ParseValue(s, ref pos));
                    c = Next(s, ref pos);
                    // The separator is consumed before it is checked, leaving pos just past the
                    // ',' or closing brace.
                    pos++;
                    if (c == '}') return obj;
                    if (c != ',') throw new FormatException("Expected ',' or '}'");
                }
            }
            if (c == '[')
            {
                var arr = new JSONArray();
                pos++;
                if (Next(s, ref pos) == ']') { pos++; return arr; }
                while (true)
                {
                    arr.Add(ParseValue(s, ref pos));
                    c = Next(s, ref pos);
                    pos++;
                    if (c == ']') return arr;
                    // A trailing comma in an array, as in [1,], reaches ParseValue at ']' and
                    // fails there with an empty value.
                    if (c != ',') throw new FormatException("Expected ',' or ']'");
                }
            }
            // Quoted and unquoted values end up as the same kind of node, so 5 and "5" cannot be
            // told apart after parsing.
            if (c == '"') return new JSONData(ParseString(s, ref pos));
            int start = pos;
            while (pos < s.Length && ",}] \t\r\n".IndexOf(s[pos]) < 0) pos++;
            // An empty token, as in [,1], is rejected.
            if (pos == start) throw new FormatException("Expected a value");
            return new JSONData(s.Substring(start, pos - start));
        }

        static string ParseString(string s, ref int pos)
        {
            var sb = new StringBuilder();
            // Steps over the opening quote, which the caller has already checked.
            pos++;
            while (true)
            {
                if (pos >= s.Length) throw new FormatException("Unterminated string");
                char c = s[pos++];
                if (c == '"') return sb.ToString();
                // Raw control characters, including newlines, are copied into the string as they
                // are.
                if (c != '\\') { sb.Append(c); continue; }
                if (pos >= s.Length) throw new FormatException("Unterminated string");
                char e = s[pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        if (pos + 4 > s.Length) throw new FormatException("Bad escape");
                        // Four hex digits become one UTF-16 unit; a character outside the BMP
                        // arrives as two escapes, which simply end up side by side.
                        sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber));
                        pos += 4;
                        break;
                    // The escapes \" \\ and \/ give the character itself, and an unknown escape
                    // such as \q gives q.
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
