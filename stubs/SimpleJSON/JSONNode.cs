// Stand-in for SimpleJSON: JSONNode, the tree of a parsed JSON text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SimpleJSON {

	public class JSONNode {

		static readonly Regex Number = new Regex(@"\G-?(0|[1-9][0-9]*)(\.[0-9]+)?([eE][+-]?[0-9]+)?");

		// Entries of an array or object in order; keys only for an object.
		List<JSONNode> items;
		Dictionary<string, JSONNode> keys;
		string value = "";

		public string Value {
			get { return value; }
		}

		public int Count {
			get { return items == null ? 0 : items.Count; }
		}

		/// <summary>
		/// A missing key gives a real null here; SimpleJSON's own object node gives a lazy creator
		/// that only compares equal to null, so reading on through it does not throw.
		/// </summary>
		public JSONNode this[string key] {
			get {
				JSONNode n = null;
				if (keys != null) keys.TryGetValue(key, out n);
				return n;
			}
		}

		public JSONNode this[int index] {
			get { return items != null && index >= 0 && index < items.Count ? items[index] : null; }
		}

		/// <summary>
		/// Any text that is not strict JSON throws a FormatException here, while SimpleJSON's own
		/// parser is lenient.
		/// </summary>
		public static JSONNode Parse (string aJSON) {
			int i = 0;
			JSONNode n = Read(aJSON, ref i);
			Skip(aJSON, ref i);
			if (i < aJSON.Length) throw Error(i);
			return n;
		}

		static JSONNode Read (string s, ref int i) {
			Skip(s, ref i);
			if (i >= s.Length) throw Error(i);
			JSONNode n = new JSONNode();
			char c = s[i];
			if (c == '"') {
				n.value = Text(s, ref i);
				return n;
			}
			if (c != '{' && c != '[') {
				foreach (string w in new[] { "true", "false", "null" })
					if (string.CompareOrdinal(s, i, w, 0, w.Length) == 0) {
						i += w.Length;
						n.value = w;
						return n;
					}
				Match m = Number.Match(s, i);
				if (m.Length == 0) throw Error(i);
				i += m.Length;
				n.value = m.Value;
				return n;
			}
			char close = c == '{' ? '}' : ']';
			n.items = new List<JSONNode>();
			if (c == '{') n.keys = new Dictionary<string, JSONNode>();
			i++;
			Skip(s, ref i);
			if (i < s.Length && s[i] == close) {
				i++;
				return n;
			}
			while (true) {
				if (n.keys != null) {
					Skip(s, ref i);
					if (i >= s.Length || s[i] != '"') throw Error(i);
					string key = Text(s, ref i);
					Skip(s, ref i);
					Expect(s, ref i, ':');
					JSONNode v = Read(s, ref i), old;
					if (n.keys.TryGetValue(key, out old)) n.items[n.items.IndexOf(old)] = v;
					else n.items.Add(v);
					n.keys[key] = v;
				} else {
					n.items.Add(Read(s, ref i));
				}
				Skip(s, ref i);
				if (i < s.Length && s[i] == ',') i++;
				else {
					Expect(s, ref i, close);
					return n;
				}
			}
		}

		static string Text (string s, ref int i) {
			StringBuilder b = new StringBuilder();
			i++;
			while (true) {
				if (i >= s.Length) throw Error(i);
				char c = s[i++];
				if (c == '"') return b.ToString();
				if (c < ' ') throw Error(i - 1);
				if (c != '\\') {
					b.Append(c);
					continue;
				}
				if (i >= s.Length) throw Error(i);
				c = s[i++];
				int k = "\"\\/bfnrt".IndexOf(c);
				ushort u;
				if (k >= 0) b.Append("\"\\/\b\f\n\r\t"[k]);
				else if (c == 'u' && i + 4 <= s.Length && ushort.TryParse(s.Substring(i, 4), NumberStyles.AllowHexSpecifier, null, out u)) {
					b.Append((char)u);
					i += 4;
				} else throw Error(i - 1);
			}
		}

		static void Skip (string s, ref int i) {
			while (i < s.Length && " \t\n\r".IndexOf(s[i]) >= 0) i++;
		}

		static void Expect (string s, ref int i, char c) {
			if (i >= s.Length || s[i] != c) throw Error(i);
			i++;
		}

		static FormatException Error (int i) {
			return new FormatException("Malformed JSON at character " + i);
		}
	}
}
