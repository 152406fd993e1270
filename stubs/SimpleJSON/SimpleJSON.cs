// Stand-in for the SimpleJSON single-file library (namespace SimpleJSON): JSONNode, JSONArray,
// JSONClass and JSON.Parse, with real parsing and serialising. A missing key or index gives a node
// that compares equal to null, whose Value is "", and which, when assigned to, creates the object
// or array it stands for in its parent (as the callers rely on).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { } }
		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this, aIndex); } set { } }
		public virtual string Value { get { return ""; } set { } }

		public virtual int AsInt
		{
			get { int v; return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual float AsFloat
		{
			get { float v; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
			set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
		}

		public virtual JSONArray AsArray { get { return this as JSONArray; } }

		public virtual string ToString(string aPrefix) { return "\"\""; }
		public override string ToString() { return ToString(""); }

		// Nodes that stand for nothing (a missing key, a JSON null) are equal to null.
		internal virtual bool IsNothing { get { return false; } }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return ReferenceEquals(d, null) ? null : d.Value; }

		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null) return ReferenceEquals(a, null) || a.IsNothing;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static JSONNode Parse(string aJSON) { return new JSONParser(aJSON).ParseDocument(); }

		internal static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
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
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			return sb.Append('"').ToString();
		}
	}

	public class JSONData : JSONNode
	{
		string value;
		internal bool isNumberOrBool;

		public JSONData(string aData) { value = aData; }
		internal JSONData(string aData, bool raw) { value = aData; isNumberOrBool = raw; }

		public override string Value { get { return value; } set { this.value = value; isNumberOrBool = false; } }
		public override int AsInt { get { return base.AsInt; } set { base.AsInt = value; isNumberOrBool = true; } }
		public override float AsFloat { get { return base.AsFloat; } set { base.AsFloat = value; isNumberOrBool = true; } }

		/// <summary>
		/// Numbers and booleans that were parsed, or set through AsInt or AsFloat, are written here
		/// without quotes. SimpleJSON's JSONData puts every value in quotes.
		/// </summary>
		public override string ToString(string aPrefix) { return isNumberOrBool ? value : Quote(value); }
	}

	// A JSON null literal.
	public class JSONNull : JSONNode
	{
		internal override bool IsNothing { get { return true; } }
		public override string ToString(string aPrefix) { return "null"; }
	}

	public class JSONArray : JSONNode, IEnumerable
	{
		List<JSONNode> list = new List<JSONNode>();

		public int Count { get { return list.Count; } }

		public override JSONNode this[int aIndex]
		{
			get { return (aIndex < 0 || aIndex >= list.Count) ? new JSONLazyCreator(this, aIndex) : list[aIndex]; }
			set
			{
				if (aIndex < 0 || aIndex >= list.Count) list.Add(value);
				else list[aIndex] = value;
			}
		}

		// As a key, a string adds an element (SimpleJSON arrays ignore the key).
		public override JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { list.Add(value); } }

		public void Add(JSONNode aItem) { list.Add(aItem); }

		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }

		public override string ToString(string aPrefix)
		{
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0) sb.Append(", ");
				sb.Append(ReferenceEquals(list[i], null) ? "null" : list[i].ToString(aPrefix));
			}
			return sb.Append(']').ToString();
		}
	}

	public class JSONClass : JSONNode, IEnumerable
	{
		Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();
		List<string> keys = new List<string>();

		public int Count { get { return keys.Count; } }

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode n;
				return dict.TryGetValue(aKey, out n) ? n : new JSONLazyCreator(this, aKey);
			}
			set
			{
				if (!dict.ContainsKey(aKey)) keys.Add(aKey);
				dict[aKey] = value;
			}
		}

		public override JSONNode this[int aIndex]
		{
			get { return (aIndex < 0 || aIndex >= keys.Count) ? new JSONLazyCreator(this, aIndex) : dict[keys[aIndex]]; }
			set
			{
				if (aIndex < 0 || aIndex >= keys.Count) this[keys.Count.ToString(CultureInfo.InvariantCulture)] = value;
				else dict[keys[aIndex]] = value;
			}
		}

		public void Add(string aKey, JSONNode aItem) { this[aKey] = aItem; }

		public IEnumerator GetEnumerator()
		{
			foreach (string k in keys) yield return new KeyValuePair<string, JSONNode>(k, dict[k]);
		}

		public override string ToString(string aPrefix)
		{
			StringBuilder sb = new StringBuilder("{");
			for (int i = 0; i < keys.Count; i++)
			{
				if (i > 0) sb.Append(", ");
				JSONNode n = dict[keys[i]];
				sb.Append(Quote(keys[i])).Append(':').Append(ReferenceEquals(n, null) ? "null" : n.ToString(aPrefix));
			}
			return sb.Append('}').ToString();
		}
	}

	// What a missing key or index gives: equal to null, Value "". Assigning through it creates
	// the object (or array, when indexed by number) in the parent.
	internal class JSONLazyCreator : JSONNode
	{
		JSONNode parent;
		string key;
		int index;
		JSONNode made;

		public JSONLazyCreator(JSONNode aParent, string aKey) { parent = aParent; key = aKey; }
		public JSONLazyCreator(JSONNode aParent, int aIndex) { parent = aParent; index = aIndex; }

		/// <summary>
		/// Here, once an assignment has created the node, this creator no longer equals null. In
		/// SimpleJSON, a lazy creator always compares equal to null, even after an assignment
		/// through it.
		/// </summary>
		internal override bool IsNothing { get { return made == null || made.IsNothing; } }

		void Store(JSONNode node)
		{
			if (key != null) parent[key] = node;
			else parent[index] = node;
		}

		T Make<T>() where T : JSONNode, new()
		{
			if (ReferenceEquals(made, null)) { made = new T(); Store(made); }
			return (T)made;
		}

		public override JSONNode this[string aKey]
		{
			get { return ReferenceEquals(made, null) ? new JSONLazyCreator(this, aKey) : made[aKey]; }
			set { if (ReferenceEquals(made, null)) Make<JSONClass>(); made[aKey] = value; }
		}

		public override JSONNode this[int aIndex]
		{
			get { return ReferenceEquals(made, null) ? new JSONLazyCreator(this, aIndex) : made[aIndex]; }
			set { if (ReferenceEquals(made, null)) Make<JSONArray>(); made[aIndex] = value; }
		}

		public override string Value
		{
			get { return ReferenceEquals(made, null) ? "" : made.Value; }
			set { if (ReferenceEquals(made, null)) { made = new JSONData(value); Store(made); } else made.Value = value; }
		}

		public override int AsInt
		{
			// Reading AsInt or AsFloat through a missing key returns 0 here and leaves the parent
			// unchanged. SimpleJSON's lazy creator stores a new 0 node in the parent on that read.
			get { return ReferenceEquals(made, null) ? 0 : made.AsInt; }
			set { if (ReferenceEquals(made, null)) { made = new JSONData(""); Store(made); } made.AsInt = value; }
		}

		public override float AsFloat
		{
			get { return ReferenceEquals(made, null) ? 0f : made.AsFloat; }
			set { if (ReferenceEquals(made, null)) { made = new JSONData(""); Store(made); } made.AsFloat = value; }
		}

		public override JSONArray AsArray { get { return Make<JSONArray>(); } }

		public override string ToString(string aPrefix) { return ReferenceEquals(made, null) ? "\"\"" : made.ToString(aPrefix); }
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}

	internal class JSONParser
	{
		string s;
		int p;

		public JSONParser(string text) { s = text ?? ""; }

		public JSONNode ParseDocument()
		{
			SkipWs();
			if (p >= s.Length) return null;
			JSONNode n = ParseValue();
			SkipWs();
			if (p < s.Length) throw Fail("unexpected text after the value");
			return n;
		}

		Exception Fail(string what) { return new FormatException("JSON parse error at " + p + ": " + what); }

		void SkipWs() { while (p < s.Length && char.IsWhiteSpace(s[p])) p++; }

		JSONNode ParseValue()
		{
			SkipWs();
			if (p >= s.Length) throw Fail("unexpected end");
			char c = s[p];
			if (c == '{') return ParseObject();
			if (c == '[') return ParseArray();
			if (c == '"') return new JSONData(ParseString());
			int start = p;
			while (p < s.Length && ",]} \t\r\n".IndexOf(s[p]) < 0) p++;
			string token = s.Substring(start, p - start);
			if (token == "null") return new JSONNull();
			if (token == "true" || token == "false") return new JSONData(token, true);
			double d;
			if (token.Length == 0 || !double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				throw Fail("bad token '" + token + "'");
			return new JSONData(token, true);
		}

		JSONNode ParseObject()
		{
			JSONClass o = new JSONClass();
			p++;
			SkipWs();
			if (p < s.Length && s[p] == '}') { p++; return o; }
			while (true)
			{
				SkipWs();
				if (p >= s.Length || s[p] != '"') throw Fail("expected a key");
				string key = ParseString();
				SkipWs();
				if (p >= s.Length || s[p] != ':') throw Fail("expected ':'");
				p++;
				o[key] = ParseValue();
				SkipWs();
				if (p >= s.Length) throw Fail("unexpected end");
				if (s[p] == ',') { p++; continue; }
				if (s[p] == '}') { p++; return o; }
				throw Fail("expected ',' or '}'");
			}
		}

		JSONNode ParseArray()
		{
			JSONArray a = new JSONArray();
			p++;
			SkipWs();
			if (p < s.Length && s[p] == ']') { p++; return a; }
			while (true)
			{
				a.Add(ParseValue());
				SkipWs();
				if (p >= s.Length) throw Fail("unexpected end");
				if (s[p] == ',') { p++; continue; }
				if (s[p] == ']') { p++; return a; }
				throw Fail("expected ',' or ']'");
			}
		}

		string ParseString()
		{
			StringBuilder sb = new StringBuilder();
			p++;
			while (true)
			{
				if (p >= s.Length) throw Fail("unterminated string");
				char c = s[p++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				if (p >= s.Length) throw Fail("unterminated string");
				char e = s[p++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (p + 4 > s.Length) throw Fail("bad \\u escape");
						sb.Append((char)int.Parse(s.Substring(p, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						p += 4;
						break;
					default: sb.Append(e); break;
				}
			}
		}
	}
}
