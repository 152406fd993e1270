// Stand-in for MiniJSON (namespace MiniJSON) and for the copy bundled in the Unity Ads SDK
// (UnityEngine.Advertisements.MiniJSON): one parser. Objects become Dictionary<string, object>,
// arrays List<object>, integers long, other numbers double, true/false bool, null null.
// Text that is not JSON gives null.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				Reader r = new Reader(json);
				object v = r.Value();
				r.Ws();
				// When text follows the value, the result here is null. MiniJSON itself returns
				// the first value it parses and does not check what comes after it.
				return r.AtEnd ? v : null;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		class Reader
		{
			string s;
			int p;

			public Reader(string text) { s = text; }
			public bool AtEnd { get { return p >= s.Length; } }
			public void Ws() { while (p < s.Length && char.IsWhiteSpace(s[p])) p++; }
			char Next() { if (p >= s.Length) throw new FormatException(); return s[p++]; }

			public object Value()
			{
				Ws();
				if (AtEnd) throw new FormatException();
				char c = s[p];
				if (c == '{')
				{
					p++;
					Dictionary<string, object> d = new Dictionary<string, object>();
					Ws();
					if (!AtEnd && s[p] == '}') { p++; return d; }
					while (true)
					{
						Ws();
						if (AtEnd || s[p] != '"') throw new FormatException();
						string key = Str();
						Ws();
						if (Next() != ':') throw new FormatException();
						d[key] = Value();
						Ws();
						char e = Next();
						if (e == '}') return d;
						if (e != ',') throw new FormatException();
					}
				}
				if (c == '[')
				{
					p++;
					List<object> l = new List<object>();
					Ws();
					if (!AtEnd && s[p] == ']') { p++; return l; }
					while (true)
					{
						l.Add(Value());
						Ws();
						char e = Next();
						if (e == ']') return l;
						if (e != ',') throw new FormatException();
					}
				}
				if (c == '"') return Str();
				int start = p;
				while (p < s.Length && ",]} \t\r\n".IndexOf(s[p]) < 0) p++;
				string t = s.Substring(start, p - start);
				if (t == "true") return true;
				if (t == "false") return false;
				if (t == "null") return null;
				long n;
				if (t.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(t, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
				double d2;
				if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out d2)) return d2;
				throw new FormatException();
			}

			string Str()
			{
				StringBuilder sb = new StringBuilder();
				p++;
				while (true)
				{
					char c = Next();
					if (c == '"') return sb.ToString();
					if (c != '\\') { sb.Append(c); continue; }
					char e = Next();
					switch (e)
					{
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						case 't': sb.Append('\t'); break;
						case 'b': sb.Append('\b'); break;
						case 'f': sb.Append('\f'); break;
						case 'u':
							if (p + 4 > s.Length) throw new FormatException();
							sb.Append((char)int.Parse(s.Substring(p, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
							p += 4;
							break;
						default: sb.Append(e); break;
					}
				}
			}
		}
	}
}

namespace UnityEngine.Advertisements.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json) { return global::MiniJSON.Json.Deserialize(json); }
	}
}
