// Stands in for Unity's prefab and scene files: reads the plain format the README describes into objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	internal static class PrefabReader
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		// Returns the file's root objects (lines at indent 0).
		internal static List<GameObject> Read(string file, bool asset)
		{
			List<GameObject> roots = new List<GameObject>();
			List<GameObject> stack = new List<GameObject>();
			List<(GameObject go, GameObject root, string text, int line)> parts = new List<(GameObject, GameObject, string, int)>();
			string[] lines = File.ReadAllLines(file);
			for (int n = 0; n < lines.Length; n++)
			{
				string t = lines[n].TrimStart(' ');
				if (t.Trim().Length == 0 || t[0] == '#') continue;
				int depth = (lines[n].Length - t.Length) / 2;
				int colon = t.IndexOf(':');
				string head = (colon < 0 ? t : t.Substring(0, colon)).Trim();
				bool inactive = head.EndsWith(" inactive");
				if (inactive) head = head.Substring(0, head.Length - 9).Trim();
				GameObject go = new GameObject(head, asset);
				go.active = !inactive;
				if (depth > stack.Count) throw Error(file, n, "indent skips a level");
				stack.RemoveRange(depth, stack.Count - depth);
				if (depth == 0) roots.Add(go);
				else { go.transform.parentT = stack[depth - 1].transform; stack[depth - 1].transform.children.Add(go.transform); }
				stack.Add(go);
				if (colon >= 0) foreach (string p in Split(t.Substring(colon + 1), ';')) if (p.Trim().Length > 0) parts.Add((go, roots[roots.Count - 1], p.Trim(), n));
			}
			List<(Component c, GameObject root, List<string> fields, int line)> made = new List<(Component, GameObject, List<string>, int)>();
			foreach ((GameObject go, GameObject root, string text, int line) in parts)
			{
				List<string> tokens = Split(text, ' ');
				tokens.RemoveAll(s => s.Length == 0);
				// An unknown component name fails the whole read here, whereas Unity loads the
				// object and only reports a missing script.
				Type type = FindType(tokens[0]) ?? throw Error(file, line, "unknown component " + tokens[0]);
				made.Add((Engine.NewComponent(go, type), root, tokens.GetRange(1, tokens.Count - 1), line));
			}
			foreach ((Component c, GameObject root, List<string> fields, int line) in made)
				foreach (string f in fields)
				{
					int eq = f.IndexOf('=');
					if (eq < 0) throw Error(file, line, "expected field=value: " + f);
					try { Set(c, f.Substring(0, eq), f.Substring(eq + 1), root, roots); }
					catch (Exception e) { throw Error(file, line, c.GetType().Name + "." + f + ": " + e.Message); }
				}
			return roots;
		}

		static Exception Error(string file, int line, string what) { return new FormatException(file + ":" + (line + 1) + ": " + what); }

		// Splits at sep outside "quotes", [brackets] and (parentheses).
		static List<string> Split(string s, char sep)
		{
			List<string> list = new List<string>();
			StringBuilder sb = new StringBuilder();
			int depth = 0;
			bool quote = false;
			for (int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				if (ch == '"') quote = !quote;
				else if (!quote && (ch == '[' || ch == '(')) depth++;
				else if (!quote && (ch == ']' || ch == ')')) depth--;
				else if (!quote && depth == 0 && ch == sep) { list.Add(sb.ToString()); sb.Clear(); continue; }
				sb.Append(ch);
			}
			list.Add(sb.ToString());
			return list;
		}

		// A component type by short name: the game's assembly (Assembly-CSharp) first, then this one.
		static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type found)) return found;
			foreach (Assembly a in new[] { Assembly.Load("Assembly-CSharp"), typeof(Object).Assembly })
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
			return null;
		}

		// A serialized field (public or [SerializeField], private too), else a settable property (enabled, localScale).
		static void Set(Component c, string field, string value, GameObject root, List<GameObject> roots)
		{
			FieldInfo f = Serial.Fields(c.GetType()).Find(x => x.Name == field);
			if (f != null) { f.SetValue(c, Convert(value, f.FieldType, c.go, root, roots)); return; }
			PropertyInfo p = c.GetType().GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// Data for a member that does not exist throws here, while Unity drops such serialized
			// values without an error.
			if (p == null || !p.CanWrite) throw new MissingFieldException("no serialized field " + field);
			p.SetValue(c, Convert(value, p.PropertyType, c.go, root, roots));
		}

		static string Unquote(string v) { return v.Length >= 2 && v[0] == '"' ? v.Substring(1, v.Length - 2) : v; }

		static object Convert(string v, Type t, GameObject self, GameObject root, List<GameObject> roots)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (t == typeof(string)) return Unquote(v);
			if (t == typeof(int)) return int.Parse(v, inv);
			if (t == typeof(float)) return float.Parse(v, inv);
			if (t == typeof(bool)) return bool.Parse(v);
			if (t == typeof(Color))
			{
				Func<int, float> at = i => int.Parse(v.Substring(i, 2), NumberStyles.HexNumber) / 255f;
				return new Color(at(1), at(3), at(5), at(7));
			}
			if (t == typeof(Vector3))
			{
				List<string> n = Split(v.Trim('[', ']'), ',');
				return new Vector3(float.Parse(n[0], inv), float.Parse(n[1], inv), float.Parse(n[2], inv));
			}
			if (t == typeof(UICall)) return UICall.Parse(v, s => Path(s, self, root, roots));
			Type e = Serial.Element(t);
			if (e != null)
			{
				string inner = v.Substring(1, v.Length - 2);
				List<object> items = new List<object>();
				if (inner.Trim().Length > 0) foreach (string s in Split(inner, ',')) items.Add(Convert(s.Trim(), e, self, root, roots));
				if (t.IsArray) { Array a = Array.CreateInstance(e, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object o in items) l.Add(o);
				return l;
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				GameObject go = !v.StartsWith("@") ? Path(v, self, root, roots) : Resources.Load<GameObject>(v.Substring(1)) ?? throw new FileNotFoundException("no prefab " + v);
				if (t == typeof(GameObject)) return go;
				foreach (Component k in go.components) if (t.IsInstanceOfType(k)) return k;
				throw new MissingMemberException(v + " has no " + t.Name);
			}
			throw new NotSupportedException("field type " + t.Name);
		}

		// "." is the object itself; a path is relative to the line's root object, or starts at another root of the file.
		static GameObject Path(string v, GameObject self, GameObject root, List<GameObject> roots)
		{
			if (v == ".") return self;
			Transform t = root.transform.Find(v);
			if (t != null) return t.gameObject;
			string first = v.Split('/')[0];
			foreach (GameObject r in roots)
				if (r.name == first) { t = first == v ? r.transform : r.transform.Find(v.Substring(first.Length + 1)); if (t != null) return t.gameObject; }
			throw new KeyNotFoundException("no object " + v);
		}
	}
}
