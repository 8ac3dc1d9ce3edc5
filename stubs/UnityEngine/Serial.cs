// Stands in for Unity's serialization: which fields a prefab holds, their defaults, and copying them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	internal static class Serial
	{
		static readonly Dictionary<Type, List<FieldInfo>> cache = new Dictionary<Type, List<FieldInfo>>();

		// Non-static fields, public or [SerializeField], of a type Unity serializes.
		internal static List<FieldInfo> Fields(Type type)
		{
			if (cache.TryGetValue(type, out List<FieldInfo> list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Kind(f.FieldType)) list.Add(f);
			return cache[type] = list;
		}

		// The element type of an array or List<T>, else null.
		internal static Type Element(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		}

		static bool Kind(Type t, bool inner = false)
		{
			// Unity also serializes [Serializable] classes and structs, Quaternion, Vector4, Rect
			// and more, and fields of those kinds are skipped here.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Color) || t == typeof(Vector2) || t == typeof(Vector3)
				|| typeof(Object).IsAssignableFrom(t) || t == typeof(UICall)) return true;
			Type e = Element(t);
			return !inner && e != null && (t.IsArray ? t.GetArrayRank() == 1 : true) && Kind(e, true);
		}

		// Unity never leaves a serialized string, list or array null.
		internal static void FillDefaults(object c)
		{
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (Element(f.FieldType) != null) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			}
		}

		internal static void Copy(Component from, Component to, Func<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Value(f.GetValue(from), f.FieldType, map));
			FillDefaults(to);
		}

		static object Value(object v, Type t, Func<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map(o);
			if (v is UICall call) return call.Copy(map);
			if (v is string || t.IsValueType) return v;
			Type e = Element(t);
			if (v is Array a)
			{
				Array n = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), e, map), i);
				return n;
			}
			IList list = (IList)Activator.CreateInstance(t);
			foreach (object x in (IList)v) list.Add(Value(x, e, map));
			return list;
		}
	}
}
