// Stand-in for SimpleJSON (the old JSONClass/JSONData API, in the game's locally modified copy that adds
// JSONClass.GetDictinary()). A real JSON parser and writer with the members the game calls:
// - a missing key or index reads as a lazy node: == null is true, (string) gives null, .Value gives "",
//   AsInt/AsLong/AsFloat/AsDouble give 0, AsBool false, AsArray/AsObject a new empty container that is
//   attached to the parent; assigning through a lazy node (p["a"]["b"] = "x") creates the missing objects;
// - numbers keep their text, so AsLong/AsDouble read exactly what was sent;
// - a JSON null compares equal to null and to "null";
// - ToString() writes compact JSON with escaped strings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		public virtual JSONNode this[string aKey]
		{
			// On a leaf this gives a lazy node, which equals null; SimpleJSON's base indexer
			// returns null itself.
			get { return new JSONLazyCreator(this, aKey); }
			set { }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this, null); }
		}

		public virtual string Value
		{
			get { return string.Empty; }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		// True for a lazy (missing) node and for a JSON null: both compare equal to null.
		internal virtual bool IsNullLike
		{
			get { return false; }
		}

		// True for string/number/bool/null leaves: those compare equal to a string with the same text.
		internal virtual bool IsLeaf
		{
			get { return false; }
		}

		public virtual int AsInt
		{
			// If the text is not an int, this falls back to truncating a double, so "1.9" gives 1,
			// and it parses with the invariant culture. SimpleJSON's AsInt only tries int.TryParse
			// in the current culture and otherwise gives 0.
			get
			{
				string s = Value;
				int i;
				if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
					return i;
				double d;
				if (TryParseDouble(s, out d) && d >= int.MinValue && d <= int.MaxValue)
					return (int)d;
				return 0;
			}
		}

		public virtual long AsLong
		{
			get
			{
				string s = Value;
				long l;
				if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
					return l;
				double d;
				if (TryParseDouble(s, out d) && d >= long.MinValue && d <= long.MaxValue)
					return (long)d;
				return 0;
			}
		}

		public virtual double AsDouble
		{
			get
			{
				double d;
				return TryParseDouble(Value, out d) ? d : 0.0;
			}
		}

		public virtual float AsFloat
		{
			get { return (float)AsDouble; }
		}

		// "true"/"false" (any case); a number is true when not zero; any other text is false.
		public virtual bool AsBool
		{
			// SimpleJSON's AsBool instead returns true for any text that is not empty, so "0" and
			// "no" are true there.
			get
			{
				string s = Value;
				bool b;
				if (bool.TryParse(s, out b))
					return b;
				double d;
				if (TryParseDouble(s, out d))
					return d != 0.0;
				return false;
			}
		}

		public virtual JSONArray AsArray
		{
			get { return this as JSONArray; }
		}

		public virtual JSONClass AsObject
		{
			get { return this as JSONClass; }
		}

		internal static bool TryParseDouble(string s, out double d)
		{
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
		}

		public static JSONNode Parse(string aJSON)
		{
			return JSONParser.Parse(aJSON);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			WriteTo(sb);
			return sb.ToString();
		}

		internal abstract void WriteTo(StringBuilder sb);

		public static implicit operator JSONNode(string s)
		{
			if (s == null)
				return new JSONData(null, JSONData.Kind.Null);
			return new JSONData(s);
		}

		public static implicit operator string(JSONNode d)
		{
			// A parsed JSON null gives null here; SimpleJSON's old parser keeps it as the text
			// "null".
			if (ReferenceEquals(d, null) || d.IsNullLike)
				return null;
			return d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			// SimpleJSON's operator only compares references, apart from a lazy node being equal
			// to null. This one also compares leaf text with a string and treats a JSON null as
			// null.
			if (ReferenceEquals(a, b))
				return true;
			bool aNull = ReferenceEquals(a, null) || a.IsNullLike;
			if (b == null)
				return aNull;
			string s = b as string;
			if (s != null)
				return !ReferenceEquals(a, null) && a.IsLeaf && a.Value == s;
			JSONNode nb = b as JSONNode;
			if (!ReferenceEquals(nb, null))
				return aNull && nb.IsNullLike;
			return false;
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
			return base.GetHashCode();
		}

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
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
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

	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> m_List = new List<JSONNode>();

		// An index outside the array reads as a lazy node (== null, Value "", AsInt 0).
		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this, null);
				return m_List[aIndex];
			}
		}

		public override int Count
		{
			get { return m_List.Count; }
		}

		public void Add(JSONNode aItem)
		{
			m_List.Add(aItem);
		}

		public IEnumerator<JSONNode> GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		internal override void WriteTo(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < m_List.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				m_List[i].WriteTo(sb);
			}
			sb.Append(']');
		}
	}

	public class JSONClass : JSONNode
	{
		private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				if (aKey != null && m_Dict.TryGetValue(aKey, out node))
					return node;
				return new JSONLazyCreator(this, aKey);
			}
			set
			{
				// A C# null is stored as a JSON null; SimpleJSON stores the null reference itself.
				m_Dict[aKey] = ReferenceEquals(value, null) ? new JSONData(null, JSONData.Kind.Null) : value;
			}
		}

		public override int Count
		{
			get { return m_Dict.Count; }
		}

		// The game's own addition (spelling kept): the key -> node dictionary itself.
		public Dictionary<string, JSONNode> GetDictinary()
		{
			return m_Dict;
		}

		public void Add(string aKey, JSONNode aItem)
		{
			this[aKey] = aItem;
		}

		internal override void WriteTo(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> pair in m_Dict)
			{
				if (!first)
					sb.Append(',');
				first = false;
				WriteString(sb, pair.Key);
				sb.Append(':');
				pair.Value.WriteTo(sb);
			}
			sb.Append('}');
		}
	}

	// A string, number, bool or null leaf. Numbers, bools and null keep the text they were parsed from.
	public class JSONData : JSONNode
	{
		internal enum Kind { String, Number, Bool, Null }

		private readonly string m_Data;
		private readonly Kind m_Kind;

		public JSONData(string aData)
			: this(aData, Kind.String)
		{
		}

		internal JSONData(string aData, Kind aKind)
		{
			m_Kind = aKind;
			m_Data = aKind == Kind.Null ? "null" : (aData ?? string.Empty);
		}

		public override string Value
		{
			get { return m_Data; }
		}

		internal override bool IsNullLike
		{
			get { return m_Kind == Kind.Null; }
		}

		internal override bool IsLeaf
		{
			get { return true; }
		}

		internal override void WriteTo(StringBuilder sb)
		{
			// Numbers, bools and null are written bare here. SimpleJSON's JSONData quotes every
			// value, so 5 is written as "5".
			if (m_Kind == Kind.String)
				WriteString(sb, m_Data);
			else
				sb.Append(m_Data);
		}
	}

	// What a missing key or index reads as. It compares equal to null; assigning through it (an indexer set,
	// or reading AsArray/AsObject) creates the missing container and attaches it to the parent.
	internal class JSONLazyCreator : JSONNode
	{
		private readonly JSONNode m_Parent;
		private readonly string m_Key;
		private JSONNode m_Created;

		public JSONLazyCreator(JSONNode aParent, string aKey)
		{
			m_Parent = aParent;
			m_Key = aKey;
		}

		internal override bool IsNullLike
		{
			get { return m_Created == null; }
		}

		private T Create<T>(T aNode) where T : JSONNode
		{
			if (m_Created != null)
				return m_Created as T;
			m_Created = aNode;
			Attach(aNode);
			return aNode;
		}

		private void Attach(JSONNode aNode)
		{
			JSONClass obj = m_Parent as JSONClass;
			JSONArray arr = m_Parent as JSONArray;
			JSONLazyCreator lazy = m_Parent as JSONLazyCreator;
			if (m_Key != null)
			{
				if (obj != null)
					obj[m_Key] = aNode;
				else if (lazy != null)
					lazy[m_Key] = aNode;
			}
			else
			{
				if (arr != null)
					arr.Add(aNode);
				else if (lazy != null)
					lazy.AsArrayCreated().Add(aNode);
			}
		}

		private JSONArray AsArrayCreated()
		{
			return Create(new JSONArray()) ?? new JSONArray();
		}

		public override JSONNode this[string aKey]
		{
			get
			{
				if (m_Created != null)
					return m_Created[aKey];
				return new JSONLazyCreator(this, aKey);
			}
			set
			{
				JSONNode target = m_Created ?? Create(new JSONClass());
				target[aKey] = value;
			}
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (m_Created != null)
					return m_Created[aIndex];
				return new JSONLazyCreator(this, null);
			}
		}

		/// <summary>
		/// Reading AsInt, AsFloat, AsDouble or AsBool from a lazy node gives a default and attaches
		/// nothing. SimpleJSON's JSONLazyCreator stores that default under the missing key.
		/// </summary>
		public override string Value
		{
			get { return m_Created != null ? m_Created.Value : string.Empty; }
		}

		public override int Count
		{
			get { return m_Created != null ? m_Created.Count : 0; }
		}

		public override JSONArray AsArray
		{
			get { return m_Created != null ? m_Created.AsArray : Create(new JSONArray()); }
		}

		public override JSONClass AsObject
		{
			get { return m_Created != null ? m_Created.AsObject : Create(new JSONClass()); }
		}

		internal override bool IsLeaf
		{
			get { return m_Created != null && m_Created.IsLeaf; }
		}

		internal override void WriteTo(StringBuilder sb)
		{
			if (m_Created != null)
				m_Created.WriteTo(sb);
			else
				sb.Append("null");
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONParser.Parse(aJSON);
		}
	}

	// A strict JSON reader (RFC 8259). Empty text gives null; malformed text throws FormatException.
	internal class JSONParser
	{
		private readonly string m_Text;
		private int m_Pos;

		private JSONParser(string aText)
		{
			m_Text = aText;
		}

		/// <summary>
		/// SimpleJSON's own parser is lenient: it takes single quotes and bare words and throws a
		/// plain Exception only for unbalanced brackets or quotes. This one rejects such text with
		/// a FormatException.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrEmpty(aJSON))
				return null;
			JSONParser p = new JSONParser(aJSON);
			p.SkipWhite();
			if (p.m_Pos == aJSON.Length)
				return null;
			JSONNode node = p.ReadValue();
			p.SkipWhite();
			if (p.m_Pos != aJSON.Length)
				throw p.Error("unexpected text after the value");
			return node;
		}

		private FormatException Error(string aWhat)
		{
			return new FormatException("JSON Parse: " + aWhat + " at position " + m_Pos);
		}

		private void SkipWhite()
		{
			while (m_Pos < m_Text.Length)
			{
				char c = m_Text[m_Pos];
				// A leading byte-order mark is skipped like white space.
				if (c == ' ' || c == '\t' || c == '\n' || c == '\r' || c == '\uFEFF')
					m_Pos++;
				else
					break;
			}
		}

		private JSONNode ReadValue()
		{
			SkipWhite();
			if (m_Pos >= m_Text.Length)
				throw Error("unexpected end of text");
			char c = m_Text[m_Pos];
			switch (c)
			{
				case '{': return ReadObject();
				case '[': return ReadArray();
				case '"': return new JSONData(ReadString());
				case 't': ReadWord("true"); return new JSONData("true", JSONData.Kind.Bool);
				case 'f': ReadWord("false"); return new JSONData("false", JSONData.Kind.Bool);
				case 'n': ReadWord("null"); return new JSONData(null, JSONData.Kind.Null);
				default:
					if (c == '-' || (c >= '0' && c <= '9'))
						return new JSONData(ReadNumber(), JSONData.Kind.Number);
					throw Error("unexpected character '" + c + "'");
			}
		}

		private JSONClass ReadObject()
		{
			JSONClass obj = new JSONClass();
			m_Pos++;
			SkipWhite();
			if (m_Pos < m_Text.Length && m_Text[m_Pos] == '}')
			{
				m_Pos++;
				return obj;
			}
			while (true)
			{
				SkipWhite();
				if (m_Pos >= m_Text.Length || m_Text[m_Pos] != '"')
					throw Error("expected a key");
				string key = ReadString();
				SkipWhite();
				Expect(':');
				obj[key] = ReadValue();
				SkipWhite();
				if (m_Pos >= m_Text.Length)
					throw Error("unexpected end of text in an object");
				char c = m_Text[m_Pos++];
				if (c == '}')
					return obj;
				if (c != ',')
					throw Error("expected ',' or '}'");
			}
		}

		private JSONArray ReadArray()
		{
			JSONArray arr = new JSONArray();
			m_Pos++;
			SkipWhite();
			if (m_Pos < m_Text.Length && m_Text[m_Pos] == ']')
			{
				m_Pos++;
				return arr;
			}
			while (true)
			{
				arr.Add(ReadValue());
				SkipWhite();
				if (m_Pos >= m_Text.Length)
					throw Error("unexpected end of text in an array");
				char c = m_Text[m_Pos++];
				if (c == ']')
					return arr;
				if (c != ',')
					throw Error("expected ',' or ']'");
			}
		}

		private void Expect(char aChar)
		{
			if (m_Pos >= m_Text.Length || m_Text[m_Pos] != aChar)
				throw Error("expected '" + aChar + "'");
			m_Pos++;
		}

		private void ReadWord(string aWord)
		{
			if (string.CompareOrdinal(m_Text, m_Pos, aWord, 0, aWord.Length) != 0)
				throw Error("unexpected token");
			m_Pos += aWord.Length;
		}

		private string ReadNumber()
		{
			int start = m_Pos;
			if (m_Text[m_Pos] == '-')
				m_Pos++;
			int digits = SkipDigits();
			if (digits == 0)
				throw Error("bad number");
			if (digits > 1 && m_Text[start + (m_Text[start] == '-' ? 1 : 0)] == '0')
				throw Error("bad number (leading zero)");
			if (m_Pos < m_Text.Length && m_Text[m_Pos] == '.')
			{
				m_Pos++;
				if (SkipDigits() == 0)
					throw Error("bad number");
			}
			if (m_Pos < m_Text.Length && (m_Text[m_Pos] == 'e' || m_Text[m_Pos] == 'E'))
			{
				m_Pos++;
				if (m_Pos < m_Text.Length && (m_Text[m_Pos] == '+' || m_Text[m_Pos] == '-'))
					m_Pos++;
				if (SkipDigits() == 0)
					throw Error("bad number");
			}
			return m_Text.Substring(start, m_Pos - start);
		}

		private int SkipDigits()
		{
			int n = 0;
			while (m_Pos < m_Text.Length && m_Text[m_Pos] >= '0' && m_Text[m_Pos] <= '9')
			{
				m_Pos++;
				n++;
			}
			return n;
		}

		private string ReadString()
		{
			m_Pos++;
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				if (m_Pos >= m_Text.Length)
					throw Error("unterminated string");
				char c = m_Text[m_Pos++];
				if (c == '"')
					return sb.ToString();
				if (c != '\\')
				{
					if (c < ' ')
						throw Error("control character in a string");
					sb.Append(c);
					continue;
				}
				if (m_Pos >= m_Text.Length)
					throw Error("unterminated string");
				char e = m_Text[m_Pos++];
				switch (e)
				{
					case '"': sb.Append('"'); break;
					case '\\': sb.Append('\\'); break;
					case '/': sb.Append('/'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						int code;
						if (m_Pos + 4 > m_Text.Length ||
							!int.TryParse(m_Text.Substring(m_Pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
							throw Error("bad \\u escape");
						sb.Append((char)code);
						m_Pos += 4;
						break;
					default:
						throw Error("bad escape '\\" + e + "'");
				}
			}
		}
	}
}
