/*
 * Base of the JSON tree. Reading a missing key or index gives a stand-in node that equals null,
 * reads as "" (0, false) and, when a value is set on it, creates the missing objects/arrays.
 * ToString writes compact JSON.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace CrossPromoSimpleJSON
{
    public abstract class JSONNode
    {
        public abstract JSONNodeType Tag { get; }
        public virtual bool IsNull { get { return false; } }
        /// <summary>
        /// The base ignores writes, so the AsBool setter does nothing on a node that does not
        /// override Value.
        /// </summary>
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }

        public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this); } }
        public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { } }

        /// <summary>
        /// Non-array nodes ignore Add; JSONArray overrides it.
        /// </summary>
        public virtual void Add(JSONNode aItem) { }

        public virtual bool AsBool
        {
            // A bool literal is tried first, and otherwise any non-zero number counts as true: "1"
            // gives true, while "0", "" and "yes" give false.
            get { bool v; return bool.TryParse(Value, out v) ? v : AsDouble != 0; }
            set { Value = value ? "true" : "false"; }
        }
        public virtual double AsDouble
        {
            // Invariant culture makes "1.5" parse the same under any locale; text that is not a
            // number gives 0.
            get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }
        }
        public float AsFloat { get { return (float)AsDouble; } }
        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        // The tag byte followed by the node as JSON text.
        public virtual void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)Tag);
            // BinaryWriter writes the string with a length prefix ahead of its characters.
            aWriter.Write(ToString());
        }

        internal abstract void WriteToStringBuilder(StringBuilder aSB, int aIndent, int aIndentInc, JSONTextMode aMode);

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            WriteToStringBuilder(sb, 0, 0, JSONTextMode.Compact);
            return sb.ToString();
        }

        public static implicit operator JSONNode(string s)
        {
            // A null string turns into a JSON null node, so assigning one to a key stores a JSON
            // null.
            return s == null ? (JSONNode)new JSONNull() : new JSONString(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        // A missing node (C# null, JSON null or a missing key) equals null.
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            // From here on, C# null and any node whose IsNull is true all count as equal to one
            // another and to nothing else.
            bool aIsNull = a is null || a.IsNull;
            bool bIsNull = b is null || (b is JSONNode && ((JSONNode)b).IsNull);
            if (aIsNull || bIsNull)
                return aIsNull && bIsNull;
            // Equals is reference equality, so two separate nodes with the same value differ, and
            // node == "x" is false even when its Value is x.
            return a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            // Reference-based, to match Equals.
            return base.GetHashCode();
        }

        #region Parser
        // Returns null for an empty text; throws FormatException for text that is not JSON.
        public static JSONNode Parse(string aJSON)
        {
            int i = 0;
            // Leading white space is skipped, so text made only of white space also returns null.
            if (aJSON == null || Peek(aJSON, ref i) == '\0')
                return null;
            JSONNode node = ParseValue(aJSON, ref i);
            // Anything after the first value throws, e.g. "{} x" fails at index 3.
            if (Peek(aJSON, ref i) != '\0')
                throw Error(aJSON, i);
            return node;
        }

        // Skips white space and returns the next character ('\0' at the end), without taking it.
        private static char Peek(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i]))
                i++;
            return i < s.Length ? s[i] : '\0';
        }

        private static void Expect(string s, ref int i, char c)
        {
            if (Peek(s, ref i) != c)
                throw Error(s, i);
            i++;
        }

        private static Exception Error(string s, int i)
        {
            return new FormatException("JSON Parse: unexpected " + (i < s.Length ? "'" + s[i] + "'" : "end") + " at " + i);
        }

        private static JSONNode ParseValue(string s, ref int i)
        {
            char c = Peek(s, ref i);
            if (c == '{')
            {
                JSONClass obj = new JSONClass();
                i++;
                if (Peek(s, ref i) == '}')
                {
                    i++;
                    return obj;
                }
                while (true)
                {
                    // A comma must be followed by a quoted key, so a trailing comma as in {"a":1,}
                    // throws at the closing brace.
                    string key = ParseString(s, ref i);
                    Expect(s, ref i, ':');
                    obj[key] = ParseValue(s, ref i);
                    if (Peek(s, ref i) != ',')
                        break;
                    i++;
                }
                Expect(s, ref i, '}');
                return obj;
            }
            if (c == '[')
            {
                JSONArray array = new JSONArray();
                i++;
                if (Peek(s, ref i) == ']')
                {
                    i++;
                    return array;
                }
                while (true)
                {
                    // In the same way, [1,] throws, because the empty token before ] is not a
                    // value.
                    array.Add(ParseValue(s, ref i));
                    if (Peek(s, ref i) != ',')
                        break;
                    i++;
                }
                Expect(s, ref i, ']');
                return array;
            }
            if (c == '"')
                return new JSONString(ParseString(s, ref i));

            int start = i;
            // A bare token takes letters, digits, signs and dots, so 1e5 and -2.5 are read whole
            // and then parsed as numbers; any other word throws at its start.
            while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.'))
                i++;
            string token = s.Substring(start, i - start);
            double number;
            if (token == "true" || token == "false")
                return new JSONBool(token == "true");
            if (token == "null")
                return new JSONNull();
            if (token.Length > 0 && double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return new JSONNumber(number);
            throw Error(s, start);
        }

        private static string ParseString(string s, ref int i)
        {
            Expect(s, ref i, '"');
            StringBuilder sb = new StringBuilder();
            while (i < s.Length && s[i] != '"')
            {
                char c = s[i++];
                if (c == '\\' && i < s.Length)
                {
                    // Escapes not listed below, such as \" or \/, keep the escaped character
                    // itself.
                    c = s[i++];
                    switch (c)
                    {
                        case 'b': c = '\b'; break;
                        case 'f': c = '\f'; break;
                        case 'n': c = '\n'; break;
                        case 'r': c = '\r'; break;
                        case 't': c = '\t'; break;
                        case 'u':
                            if (i + 4 > s.Length)
                                throw Error(s, i);
                            c = (char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                            i += 4;
                            break;
                    }
                }
                sb.Append(c);
            }
            // A string with no closing quote reaches the end here and throws.
            Expect(s, ref i, '"');
            return sb.ToString();
        }
        #endregion

        internal static void WriteString(StringBuilder aSB, string aText)
        {
            aSB.Append('"');
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '"': aSB.Append("\\\""); break;
                    case '\\': aSB.Append("\\\\"); break;
                    case '\n': aSB.Append("\\n"); break;
                    case '\r': aSB.Append("\\r"); break;
                    case '\t': aSB.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            aSB.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            aSB.Append(c);
                        break;
                }
            }
            aSB.Append('"');
        }
    }
}
