// Stand-in for the SimpleJSON library (namespace SimpleJSON), written for this project from its callers in src/.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text) { return JSONNode.Parse(text); }
	}

	/// A node; a missing key reads as a node that equals null and that an assignment creates in its parent.
	public class JSONNode
	{
		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual JSONNode this[int index] { get { return null; } }
		public virtual string Value { get { return ""; } }
		public virtual int Count { get { return 0; } }
		public virtual void Add(string key, JSONNode item) { }
		public void Add(JSONNode item) { Add(null, item); }
		public virtual IEnumerator<JSONNode> GetEnumerator() { yield break; }
		internal virtual void Assign(string text, bool quoted) { }

		public int AsInt { get { return (int)AsDouble; } set { Assign(value.ToString(CultureInfo.InvariantCulture), false); } }
		public long AsLong { get { long v; return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (long)AsDouble; } }
		public float AsFloat { get { return (float)AsDouble; } set { Assign(value.ToString(CultureInfo.InvariantCulture), false); } }
		public double AsDouble { get { double v; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; } }
		public bool AsBool { get { bool v; return bool.TryParse(Value, out v) ? v : AsDouble != 0; } set { Assign(value ? "true" : "false", false); } }
		/// <summary>
		/// A missing key (a JSONLazyCreator) gives null here, unlike SimpleJSON, where AsArray on a
		/// lazy creator makes an empty JSONArray, stores it in the parent and returns it.
		/// </summary>
		public JSONArray AsArray { get { return this as JSONArray; } }

		public static implicit operator JSONNode(string s) { return new JSONData(s, true); }
		public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
		public static bool operator ==(JSONNode a, object b) { return b == null && a is JSONLazyCreator || ReferenceEquals(a, b); }
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		protected static string Quote(string s)
		{
			StringBuilder b = new StringBuilder("\"");
			foreach (char c in s)
			{
				if (c == '"' || c == '\\') b.Append('\\').Append(c);
				else if (c == '\n') b.Append("\\n");
				else if (c == '\r') b.Append("\\r");
				else if (c == '\t') b.Append("\\t");
				else if (c < ' ') b.Append("\\u").Append(((int)c).ToString("x4"));
				else b.Append(c);
			}
			return b.Append('"').ToString();
		}

		/// Returns null for text that is not JSON.
		public static JSONNode Parse(string text)
		{
			try
			{
				int i = 0;
				JSONNode node = Read(text, ref i);
				Skip(text, ref i);
				return i == text.Length ? node : null;
			}
			catch (System.Exception) { return null; }
		}

		static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

		static JSONNode Read(string s, ref int i)
		{
			Skip(s, ref i);
			char c = s[i];
			if (c == '{' || c == '[')
			{
				JSONNode container = c == '{' ? new JSONClass() : (JSONNode)new JSONArray();
				char end = c == '{' ? '}' : ']';
				i++;
				Skip(s, ref i);
				if (s[i] == end) { i++; return container; }
				do
				{
					string key = null;
					if (c == '{')
					{
						Skip(s, ref i);
						key = ReadString(s, ref i);
						Skip(s, ref i);
						if (s[i++] != ':') throw new System.FormatException();
					}
					container.Add(key, Read(s, ref i));
					Skip(s, ref i);
				} while (s[i++] == ',');
				if (s[i - 1] != end) throw new System.FormatException();
				return container;
			}
			if (c == '"') return new JSONData(ReadString(s, ref i), true);
			int start = i;
			while (i < s.Length && "+-.0123456789eEtruefalsn".IndexOf(s[i]) >= 0) i++;
			string literal = s.Substring(start, i - start);
			double number;
			if (literal != "true" && literal != "false" && literal != "null" && !double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) throw new System.FormatException();
			return new JSONData(literal, false);
		}

		static string ReadString(string s, ref int i)
		{
			if (s[i++] != '"') throw new System.FormatException();
			StringBuilder b = new StringBuilder();
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c == '\\')
				{
					c = s[i++];
					if (c == 'u') { c = (char)System.Convert.ToInt32(s.Substring(i, 4), 16); i += 4; }
					else if (c == 'n') c = '\n';
					else if (c == 'r') c = '\r';
					else if (c == 't') c = '\t';
					else if (c == 'b') c = '\b';
					else if (c == 'f') c = '\f';
				}
				b.Append(c);
			}
			i++;
			return b.ToString();
		}
	}

	/// <summary>
	/// A JSONArray read by a string key gives null in this stub through the base indexer, and an
	/// assignment by string key is ignored, unlike SimpleJSON, where the read gives a lazy creator
	/// and the assignment appends the value.
	/// </summary>
	public class JSONArray : JSONNode
	{
		List<JSONNode> list = new List<JSONNode>();
		/// <summary>
		/// An index outside the list throws ArgumentOutOfRangeException in this stub, unlike
		/// SimpleJSON, whose JSONArray returns a lazy creator that equals null.
		/// </summary>
		public override JSONNode this[int index] { get { return list[index]; } }
		public override int Count { get { return list.Count; } }
		public override void Add(string key, JSONNode item) { list.Add(item); }
		public override IEnumerator<JSONNode> GetEnumerator() { return list.GetEnumerator(); }
		public override string ToString() { return "[" + string.Join(",", list) + "]"; }
	}

	public class JSONClass : JSONNode
	{
		Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();
		public override JSONNode this[string key]
		{
			get { JSONNode node; return dict.TryGetValue(key, out node) ? node : new JSONLazyCreator(this, key); }
			set { dict[key] = value; }
		}
		public override int Count { get { return dict.Count; } }
		public override void Add(string key, JSONNode item) { dict[key ?? System.Guid.NewGuid().ToString()] = item; }
		public override IEnumerator<JSONNode> GetEnumerator() { return dict.Values.GetEnumerator(); }
		public override string ToString()
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, JSONNode> pair in dict) parts.Add(Quote(pair.Key) + ":" + pair.Value.ToString());
			return "{" + string.Join(",", parts) + "}";
		}
	}

	/// A string, number, true, false or null; quoted says whether it prints as a JSON string.
	public class JSONData : JSONNode
	{
		string text;
		bool quoted;
		public JSONData(string text, bool quoted) { this.text = text; this.quoted = quoted; }
		public override string Value { get { return text; } }
		internal override void Assign(string text, bool quoted) { this.text = text; this.quoted = quoted; }
		public override string ToString() { return quoted ? Quote(text) : text; }
	}

	class JSONLazyCreator : JSONNode
	{
		JSONNode parent;
		string key;
		public JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }
		public override JSONNode this[string name]
		{
			get { return new JSONLazyCreator(this, name); }
			set { JSONClass created = new JSONClass(); created[name] = value; parent[key] = created; }
		}
		internal override void Assign(string text, bool quoted) { parent[key] = new JSONData(text, quoted); }
		public override string ToString() { return ""; }
	}
}
