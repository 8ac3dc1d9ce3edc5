// Stands in for UnityEngine.Transform: parent and children, position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 local;
		Vector3 euler, scale = new Vector3(1, 1, 1);

		// World position = the parent's position + the local offset (rotation and scale do not apply).
		public Vector3 position
		{
			get { return parentT == null ? local : parentT.position + local; }
			set { local = parentT == null ? value : value - parentT.position; }
		}
		public Vector3 eulerAngles { get { return euler; } set { euler = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Transform parent { get { return parentT; } set { SetParent(value); } }

		// Keeps the world position, like Unity.
		public void SetParent(Transform p)
		{
			Vector3 world = position;
			if (parentT != null) parentT.children.RemoveAll(x => ReferenceEquals(x, this)); else Engine.roots.RemoveAll(x => ReferenceEquals(x, gameObject));
			parentT = p;
			if (p != null) p.children.Add(this); else if (!gameObject.asset) Engine.roots.Add(gameObject);
			position = world;
			Engine.Awaken(gameObject);
		}

		// Children by name, inactive ones too; "a/b" walks down; null when missing.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal void CopyFrom(Transform s)
		{
			local = s.local; euler = s.euler; scale = s.scale;
			if (this is RectTransform r && s is RectTransform rs) { r.anchoredPosition = rs.anchoredPosition; r.sizeDelta = rs.sizeDelta; }
		}
	}
}
