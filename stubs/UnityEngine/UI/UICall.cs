// Stands in for the persistent calls of a UnityEvent (Button.onClick, Toggle.onValueChanged, EventTrigger).
using System;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.UI
{
	internal class UICall
	{
		string type, method, arg;
		GameObject target;

		// "Type.method" or "Type.method(arg)"; arg is an int, true/false, "text" or a path (a GameObject).
		internal static UICall Parse(string v, Func<string, GameObject> path)
		{
			UICall c = new UICall();
			int open = v.IndexOf('(');
			string head = open < 0 ? v : v.Substring(0, open);
			int dot = head.LastIndexOf('.');
			c.type = head.Substring(0, dot);
			c.method = head.Substring(dot + 1);
			if (open >= 0)
			{
				c.arg = v.Substring(open + 1, v.LastIndexOf(')') - open - 1).Trim();
				if (c.arg.StartsWith("\"")) c.arg = c.arg.Substring(1, c.arg.Length - 2);
				else if (c.arg != "true" && c.arg != "false" && !int.TryParse(c.arg, out _)) c.target = path(c.arg);
			}
			return c;
		}

		internal UICall Copy(Func<Object, Object> map)
		{
			UICall c = (UICall)MemberwiseClone();
			if ((object)target != null) c.target = (GameObject)map(target);
			return c;
		}

		// Calls the method on the nearest component of that type on this object or above it.
		internal void Invoke(Component from, string argOverride = null, bool flag = false)
		{
			Component receiver = null;
			// Here the receiver is the nearest component whose type name matches, searched upward
			// from the sender, while a Unity persistent call keeps its own target object.
			for (Transform t = from.transform; t != null && receiver == null; t = t.parent)
				foreach (Component k in t.gameObject.components) if (k.GetType().Name == type) { receiver = k; break; }
			if (receiver == null) { Debug.LogError("no receiver " + type + "." + method + " for " + from.name); return; }
			MethodInfo m = receiver.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) { Debug.LogError("no method " + type + "." + method); return; }
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type p = ps[0].ParameterType;
				string s = argOverride ?? arg;
				if (p == typeof(bool)) args = new object[] { s == null ? flag : bool.Parse(s) };
				else if (p == typeof(GameObject)) args = new object[] { argOverride != null ? Driver.Find(argOverride) : target };
				else if (p == typeof(int)) args = new object[] { s == null ? 0 : int.Parse(s, CultureInfo.InvariantCulture) };
				else args = new object[] { s };
			}
			Engine.Run(m, receiver, args);
		}
	}
}
