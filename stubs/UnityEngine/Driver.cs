// Stands in for the Unity player and the person at the screen: load scenes, step frames, click, read the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Driver
	{
		public static string root;
		public static List<string> Log = new List<string>();
		public static string scene;
		public static float cellSize = 1f;
		public static bool echo;
		public static SystemLanguage language = SystemLanguage.English;
		public static bool offline;
		public static Dictionary<string, string> hosts = new Dictionary<string, string>();

		// The folder holding Game.slnx, found by walking up from the program's folder.
		internal static string Root
		{
			get
			{
				for (string d = AppContext.BaseDirectory; root == null && d != null; d = Path.GetDirectoryName(d.TrimEnd('/', '\\')))
					if (File.Exists(Path.Combine(d, "Game.slnx"))) root = d;
				return root;
			}
		}

		internal static void Add(string line)
		{
			Log.Add(line);
			if (echo) Console.WriteLine(line);
		}

		// Empty scene, time 0, empty log, fresh assets; settings from UNITY_LANGUAGE, UNITY_OFFLINE, UNITY_HOSTS, UNITY_PREFS.
		public static void Reset(string prefsFile = null)
		{
			Engine.Clear();
			Resources.cache.Clear();
			Log.Clear();
			scene = null;
			Application.targetFrameRate = -1;
			Advertisement.testReady = false;
			Advertisement.testResult = ShowResult.Failed;
			string lang = Environment.GetEnvironmentVariable("UNITY_LANGUAGE");
			language = string.IsNullOrEmpty(lang) ? SystemLanguage.English : Enum.Parse<SystemLanguage>(lang, true);
			offline = Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1";
			hosts = new Dictionary<string, string>();
			foreach (string pair in (Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? "").Split(';'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0) hosts[pair.Substring(0, eq).Trim()] = pair.Substring(eq + 1).Trim();
			}
			PlayerPrefs.Open(prefsFile);
		}

		// https://savedata.example/x -> http://127.0.0.1:8787/x when hosts maps savedata.example.
		internal static string MapUrl(string url)
		{
			Uri u = new Uri(url);
			return hosts.TryGetValue(u.Host, out string to) ? to.TrimEnd('/') + u.PathAndQuery : url;
		}

		public static void LoadScene(string name) { Engine.LoadScene(name); }

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(); }

		public static void Wait(float seconds) { Step((int)Math.Ceiling(seconds * 30f - 0.001f)); }

		static string PathOf(GameObject g) { return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name; }

		// An active object by its path from a root, or by the end of its path ("buttonNew", "Dialog/Ok").
		public static GameObject Find(string path)
		{
			List<GameObject> all = Engine.All(true);
			foreach (GameObject g in all) if (PathOf(g) == path) return g;
			foreach (GameObject g in all) if (PathOf(g).EndsWith("/" + path)) return g;
			return null;
		}

		// Button: its onClick (arg overrides the prefab's argument); Toggle: flips isOn.
		public static void Click(string path, string arg = null)
		{
			GameObject g = Find(path);
			Button b = g == null ? null : g.GetComponent<Button>();
			Toggle t = g == null ? null : g.GetComponent<Toggle>();
			if (b != null) { if (b.onClick != null) b.onClick.Invoke(b, arg); }
			else if (t != null) t.isOn = !t.isOn;
			else Add("no button " + path);
		}

		public static void Press(string path) { Trigger(path, true); }
		public static void Release(string path) { Trigger(path, false); }

		static void Trigger(string path, bool down)
		{
			GameObject g = Find(path);
			EventTrigger e = g == null ? null : g.GetComponent<EventTrigger>();
			if (e == null) { Add("no trigger " + path); return; }
			UICall call = down ? e.down : e.up;
			if (call != null) call.Invoke(e);
		}

		public static void Type(string path, string text)
		{
			GameObject g = Find(path);
			InputField f = g == null ? null : g.GetComponent<InputField>();
			if (f == null) Add("no input " + path); else f.text = text;
		}

		public static void Tap() { Engine.tapFrame = Engine.frame + 1; }

		// Each active object holding a Text ("path: text") or a control, in hierarchy order.
		public static string Screen()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject g in Engine.All(true))
			{
				string p = PathOf(g);
				if (g.GetComponent<Button>() != null) sb.Append("[button] ").Append(p).Append('\n');
				Toggle t = g.GetComponent<Toggle>();
				if (t != null) sb.Append("[toggle] ").Append(p).Append(t.isOn ? ": on" : ": off").Append('\n');
				InputField f = g.GetComponent<InputField>();
				if (f != null) sb.Append("[input] ").Append(p).Append(": ").Append(f.text).Append('\n');
				Text x = g.GetComponent<Text>();
				if (x != null) sb.Append(p).Append(": ").Append(x.text).Append('\n');
			}
			return sb.ToString().TrimEnd('\n');
		}

		// Active objects outside the UI, topmost per branch: "name (x,y) dir". An object holding a UI component is
		// skipped with all below it. Listed: an object with no UI below that holds a component or has no children
		// (an object with only a transform and children is a folder: its children are looked at), and an object
		// below a root that holds a script or other component and carries UI below (a character with its label).
		public static string World()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject r in Engine.roots.ToArray()) WorldOf(r, sb, true);
			return sb.ToString().TrimEnd('\n');
		}

		static void WorldOf(GameObject g, StringBuilder sb, bool isRoot)
		{
			if (!g.active || IsUI(g)) return;
			bool holds = g.components.Count > 1, below = HasUI(g);
			if ((!below && (holds || g.transform.children.Count == 0)) || (below && holds && !isRoot))
			{
				Vector3 p = g.transform.position;
				int x = (int)Math.Round(p.x / cellSize, MidpointRounding.AwayFromZero), y = (int)Math.Round(p.z / cellSize, MidpointRounding.AwayFromZero);
				int dir = (((int)Math.Round(g.transform.eulerAngles.y / 45f, MidpointRounding.AwayFromZero)) % 8 + 8) % 8;
				sb.Append(g.name).Append(" (").Append(x).Append(',').Append(y).Append(") ").Append(dir).Append('\n');
				return;
			}
			foreach (Transform c in g.transform.children.ToArray()) WorldOf(c.gameObject, sb, false);
		}

		static bool IsUI(GameObject g)
		{
			foreach (Component c in g.components)
				if (c is Graphic || c is Button || c is Toggle || c is InputField || c is EventTrigger) return true;
			return false;
		}

		static bool HasUI(GameObject g)
		{
			if (IsUI(g)) return true;
			foreach (Transform t in g.transform.children) if (HasUI(t.gameObject)) return true;
			return false;
		}
	}
}
