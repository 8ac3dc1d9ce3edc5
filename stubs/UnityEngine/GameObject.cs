// Stands in for UnityEngine.GameObject: components, activity, SendMessage and Find.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool asset;   // part of a loaded prefab: kept out of the scene
		internal bool active = true;
		readonly RectTransform rect;

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			rect = new RectTransform();
			rect.go = this;
			components.Add(rect);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return rect; } }
		public bool activeInHierarchy { get { return active && (rect.parentT == null || rect.parentT.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			if (value) Engine.Awaken(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		// Calls the method (private too, no arguments) on every MonoBehaviour; an IEnumerator one runs as a coroutine.
		public void SendMessage(string methodName)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				System.Reflection.MethodInfo m = c is MonoBehaviour ? Engine.Method(c.GetType(), methodName) : null;
				if (m == null) continue;
				received = true;
				if (Engine.Run(m, c, null) is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active objects only; "A/B" is a child B of an object named A.
		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/');
			foreach (GameObject g in Engine.All(true))
			{
				if (slash < 0) { if (g.name == name) return g; continue; }
				if (g.name != name.Substring(0, slash)) continue;
				Transform t = g.transform.Find(name.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}
