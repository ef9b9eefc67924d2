/*
 * A small JSON tree with its own parser and printers. Parse reads by recursive descent, passing
 * one string index by ref through ParseValue, ParseString, SkipSpace and Expect, and builds
 * JSONClass objects, JSONArray lists and JSONData leaves; Error turns the index into a
 * FormatException message. Escape and ToString go the other way and produce JSON text, and
 * Serialize writes a tagged binary form. JSONNode's defaults make a missing child read as null or
 * empty instead of throwing. JSONLazyCreator lets an assignment through a missing key create it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// Tag bytes that Serialize writes before each node: 1 before an array's count and items, 3
    /// before a value's text.
    /// </summary>
    public enum JSONBinaryTag
    {
        Array = 1,
        Class = 2,
        Value = 3
    }

    /// <summary>
    /// Base of every node. The defaults suit a node without children; JSONClass, JSONArray and
    /// JSONData override what applies to them.
    /// </summary>
    public class JSONNode
    {
        /// <summary>
        /// Leaf defaults: both indexers read null and drop writes, Count is 0 and Value is empty.
        /// </summary>
        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual string Value { get { return ""; } set { } }
        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual JSONNode Remove(string aKey) { return null; }
        public virtual JSONNode Remove(int aIndex) { return null; }
        /// <summary>
        /// Unlike the other two removes, this default returns the node it was given.
        /// </summary>
        public virtual JSONNode Remove(JSONNode aNode) { return aNode; }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        /// <summary>
        /// The indented form falls back to the plain one unless a subclass overrides it, as
        /// JSONArray does.
        /// </summary>
        public virtual string ToString(string aPrefix) { return ToString(); }
        public virtual void Serialize(BinaryWriter aWriter) { }

        public static string Escape(string aText)
        {
            StringBuilder result = new StringBuilder();
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': result.Append("\\\\"); break;
                    case '"': result.Append("\\\""); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    default:
                        if (c < ' ') result.Append("\\u").Append(((int)c).ToString("x4"));
                        else result.Append(c);
                        break;
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Reads one JSON value: objects, arrays, strings with escapes, numbers, true, false and
        /// null. Anything else, or text after the value, throws.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            // For " [1, 2] x", ParseValue stops at index 7, SkipSpace reaches the x at 8, and the
            // parse throws with position 8.
            int i = 0;
            JSONNode node = ParseValue(aJSON, ref i);
            SkipSpace(aJSON, ref i);
            if (i < aJSON.Length)
                throw Error(i, "unexpected text after the value");
            return node;
        }

        static JSONNode ParseValue(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length)
                throw Error(i, "a value expected");
            char open = s[i];
            if (open == '"')
                return new JSONData(ParseString(s, ref i));
            if (open == '{' || open == '[')
            {
                char close = open == '{' ? '}' : ']';
                JSONNode container = open == '{' ? (JSONNode)new JSONClass() : new JSONArray();
                i++;
                SkipSpace(s, ref i);
                // Checked right after the opener, so {} and [] return empty containers; otherwise
                // at least one value must follow.
                if (i < s.Length && s[i] == close)
                {
                    i++;
                    return container;
                }
                while (true)
                {
                    string key = null;
                    if (open == '{')
                    {
                        SkipSpace(s, ref i);
                        if (i >= s.Length || s[i] != '"')
                            throw Error(i, "a key expected");
                        key = ParseString(s, ref i);
                        Expect(s, ref i, ':');
                    }
                    container.Add(key, ParseValue(s, ref i));
                    SkipSpace(s, ref i);
                    // A comma always demands another value, so a trailing comma fails: in [1,]
                    // ParseValue finds ] and throws unexpected ']'.
                    if (i < s.Length && s[i] == ',')
                        i++;
                    else
                    {
                        Expect(s, ref i, close);
                        return container;
                    }
                }
            }
            // A literal is the run of letters, digits, minus, plus and dots, kept as raw text, so
            // 1e5 is stored as 1e5 and prints unquoted.
            int start = i;
            while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.'))
                i++;
            string word = s.Substring(start, i - start);
            double number;
            // A word that starts with a letter must be true, false or null, so NaN and Infinity
            // are rejected even though double.TryParse accepts them.
            if (word == "true" || word == "false" || word == "null"
                || (word.Length > 0 && !char.IsLetter(word[0]) && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number)))
                return new JSONData(word, false);
            // An empty word means this character cannot start a value, so it is reported alone;
            // start is in range because the end was checked on entry.
            throw Error(start, "unexpected '" + (word.Length > 0 ? word : s[start].ToString()) + "'");
        }

        static string ParseString(string s, ref int i)
        {
            StringBuilder text = new StringBuilder();
            // Entered on the opening quote, which i++ skips; the method returns with i just past
            // the closing quote.
            for (i++; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"')
                {
                    i++;
                    return text.ToString();
                }
                if (c != '\\')
                {
                    text.Append(c);
                    continue;
                }
                // A backslash as the last character ends the loop and reports an unterminated
                // string.
                if (++i >= s.Length)
                    break;
                switch (s[i])
                {
                    case 'n': text.Append('\n'); break;
                    case 'r': text.Append('\r'); break;
                    case 't': text.Append('\t'); break;
                    case 'b': text.Append('\b'); break;
                    case 'f': text.Append('\f'); break;
                    case 'u':
                        int code;
                        // Four hex digits must follow u, plus at least one more character, since
                        // the closing quote is still due; together they make one UTF-16 code unit.
                        if (i + 4 >= s.Length || !int.TryParse(s.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            throw Error(i, "a bad \\u escape");
                        text.Append((char)code);
                        // Skips the digits; the loop's own i++ then moves past the last one.
                        i += 4;
                        break;
                    // Any other escaped character is taken as it is, which covers \", \\ and \/.
                    default: text.Append(s[i]); break;
                }
            }
            throw Error(i, "an unterminated string");
        }

        static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
                i++;
        }

        static void Expect(string s, ref int i, char c)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length || s[i] != c)
                throw Error(i, "'" + c + "' expected");
            i++;
        }

        /// <summary>
        /// Returned, not thrown, so each call site reads throw Error(...); position is the index
        /// where the problem was found.
        /// </summary>
        static FormatException Error(int position, string what)
        {
            return new FormatException("JSON Parse: " + what + " at " + position);
        }
    }

    public class JSONArray : JSONNode
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            // Out-of-range reads give null instead of throwing.
            get { return aIndex < 0 || aIndex >= m_List.Count ? null : m_List[aIndex]; }
            set
            {
                // An out-of-range write, such as at index -1 or Count, appends instead.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        public override int Count { get { return m_List.Count; } }

        /// <summary>The key is ignored: the item goes to the end.</summary>
        public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        /// <summary>
        /// Removes the first match List.Remove finds, or returns null when there is none.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode) { return m_List.Remove(aNode) ? aNode : null; }
        public override IEnumerable<JSONNode> Childs { get { return m_List; } }

        public override string ToString()
        {
            return "[" + string.Join(", ", m_List.ConvertAll(n => n.ToString())) + "]";
        }

        public override string ToString(string aPrefix)
        {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                // tmp is "[ " (length 2) before the first item and longer after it, so only later
                // items get a comma. [1,2] with an empty prefix gives "[ ", newline, three spaces,
                // "1, ", newline, three spaces, "2", newline, "]".
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   " + N.ToString(aPrefix + "   ");
            }
            return tmp + "\n" + aPrefix + "]";
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            // The count goes out as a 4-byte integer, then each item is written recursively with
            // its own tag.
            aWriter.Write(m_List.Count);
            foreach (JSONNode N in m_List)
                N.Serialize(aWriter);
        }
    }

    /// <summary>
    /// A value: a string, or the literal text of a number, true, false or null, which prints
    /// without quotes.
    /// </summary>
    public class JSONData : JSONNode
    {
        private string m_Data;
        private bool m_IsString;

        /// <summary>
        /// Parse passes false for numbers and true, false or null, so they print without quotes;
        /// strings take the default true.
        /// </summary>
        public JSONData(string aData, bool aIsString = true)
        {
            m_Data = aData;
            m_IsString = aIsString;
        }

        public override string Value
        {
            get { return m_Data; }
            // Assigning Value always marks it as a string, so a number set this way prints quoted.
            set
            {
                m_Data = value;
                m_IsString = true;
            }
        }

        public override string ToString()
        {
            return m_IsString ? "\"" + Escape(m_Data) + "\"" : m_Data;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // Only the tag and the text, as a length-prefixed string, are written; m_IsString is
            // not.
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(m_Data);
        }
    }

    /// <summary>
    /// What a missing key reads as: an empty value that, once something is assigned through it,
    /// adds the key to the node it came from.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private string m_Key;

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        public override JSONNode this[string aKey]
        {
            // Reading a key chains a new creator onto this one. With L the creator for key a of
            // node N, L["b"].Value = "v" calls N.Add("a", {"b": "v"}).
            get { return new JSONLazyCreator(this, aKey); }
            set { Add(aKey, value); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            JSONClass created = new JSONClass();
            created.Add(aKey, aItem);
            m_Node.Add(m_Key, created);
        }

        public override string Value
        {
            // A missing key reads as empty text and prints as empty.
            get { return ""; }
            set { m_Node.Add(m_Key, new JSONData(value)); }
        }

        public override string ToString() { return ""; }
    }
}
