// Stands in for Unity's player loop: the scene, frames, Awake/Start/Update, coroutines, destroys, copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingScene;
		internal static int frame, tapFrame = -1;
		internal static float time;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void Clear()
		{
			foreach (GameObject g in roots.ToArray()) Kill(g);
			roots.Clear(); destroyQueue.Clear(); coroutines.Clear();
			pendingScene = null; frame = 0; time = 0; tapFrame = -1;
		}

		// Hierarchy order: roots in order, each followed by its children.
		internal static List<GameObject> All(bool activeOnly)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject r in roots.ToArray()) Collect(r, list, activeOnly);
			return list;
		}
		static void Collect(GameObject g, List<GameObject> list, bool activeOnly)
		{
			if (activeOnly && !g.active) return;
			list.Add(g);
			foreach (Transform c in g.transform.children) Collect(c.gameObject, list, activeOnly);
		}

		// A method with no parameters, private ones too, in the type or its bases.
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			MethodInfo m = null;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(Any)) if (mi.Name == name && mi.GetParameters().Length == 0) { m = mi; break; }
			return methods[(type, name)] = m;
		}

		// Like Unity, an exception in a script is logged and the frame goes on.
		internal static object Run(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogError("Exception: " + e.InnerException); return null; }
		}

		internal static Component NewComponent(GameObject g, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return g.transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.components.Add(c);
			Serial.FillDefaults(c);
			return c;
		}

		// Awake on the object and its children once they are active in the scene.
		internal static void Awaken(GameObject g)
		{
			if (g.asset || g.destroyed || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.awoken) continue;
				mb.awoken = true;
				MethodInfo m = Method(mb.GetType(), "Awake");
				// OnEnable is never called, unlike Unity, which calls it after Awake when a script
				// becomes active.
				if (m != null) Run(m, mb, null);
			}
			foreach (Transform t in g.transform.children.ToArray()) Awaken(t.gameObject);
		}

		internal static void Frame()
		{
			frame++;
			// Time moves by a fixed Time.deltaTime per frame, not by the wall clock as in Unity.
			time = frame * Time.deltaTime;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in All(true)) foreach (Component c in g.components) if (c is MonoBehaviour mb) list.Add(mb);
			foreach (MonoBehaviour mb in list)
			{
				if (mb.started || !mb.awoken || !Live(mb)) continue;
				mb.started = true;
				MethodInfo m = Method(mb.GetType(), "Start");
				// The return value is dropped, so a Start written as an IEnumerator never runs its
				// body; Unity runs such a Start as a coroutine.
				if (m != null) Run(m, mb, null);
			}
			foreach (MonoBehaviour mb in list)
			{
				if (!mb.started || !Live(mb)) continue;
				// Only Update is called each frame; LateUpdate and FixedUpdate, which Unity also
				// calls, are not.
				MethodInfo m = Method(mb.GetType(), "Update");
				if (m != null) Run(m, mb, null);
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				// Only destruction stops a coroutine here; Unity also stops an object's coroutines
				// when its GameObject is deactivated.
				if (!co.done && !co.owner.destroyed && co.Ready()) co.Advance();
				if (co.done || co.owner.destroyed) coroutines.Remove(co);
			}
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o.destroyed) continue;
				if (o is GameObject g) Kill(g);
				else if (o is Component c && !(c is Transform)) { c.destroyed = true; c.go.components.RemoveAll(x => ReferenceEquals(x, c)); }
				else o.destroyed = true;
			}
			if (pendingScene != null) LoadScene(pendingScene);
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go.activeInHierarchy; }

		/// <summary>
		/// No OnDestroy is called on the scripts, unlike Unity.
		/// </summary>
		static void Kill(GameObject g)
		{
			Transform t = g.transform;
			if (t.parentT != null) t.parentT.children.RemoveAll(x => ReferenceEquals(x, t));
			else roots.RemoveAll(x => ReferenceEquals(x, g));
			t.parentT = null;
			MarkDead(g);
		}
		static void MarkDead(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
			foreach (Transform c in g.transform.children) MarkDead(c.gameObject);
		}

		// Every scene object goes; the roots of Scenes/NAME.prefab come in and wake.
		internal static void LoadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject g in roots.ToArray()) Kill(g);
			roots.Clear();
			List<GameObject> list = PrefabReader.Read(System.IO.Path.Combine(Driver.Root, "stubs", "Player", "Scenes", name + ".prefab"), false);
			roots.AddRange(list);
			Driver.scene = name;
			foreach (GameObject g in list) Awaken(g);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co.Advance();
			return co;
		}

		// Instantiate: copies the hierarchy, points references inside it at the copies, wakes the copy.
		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject;
			if (src == null && original is Component oc) src = oc.go;
			if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			Func<Object, Object> remap = o => map.TryGetValue(o, out Object m) ? m : o;
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component c && !(c is Transform)) Serial.Copy(c, (Component)kv.Value, remap);
			roots.Add(copy);
			Awaken(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(s.name, false);
			g.active = s.active;
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.CopyFrom(s.transform);
			if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
			else g.transform.local = s.transform.position;
			foreach (Component c in s.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform t in s.transform.children) CloneTree(t.gameObject, g.transform, map);
			return g;
		}
	}
}
