// Stands in for UnityEngine.Resources: loads ROOT/src/Resources files (prefab, json/txt, png, wav); same path, same asset.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] extensions = { ".prefab", ".json", ".txt", ".png", ".wav" };

		public static Object Load(string path) { return Load<Object>(path); }

		public static T Load<T>(string path) where T : Object
		{
			foreach (string ext in extensions)
			{
				string file = Path.Combine(Driver.Root, "src", "Resources", path + ext);
				if (!File.Exists(file)) continue;
				if (!cache.TryGetValue(file, out Object asset)) cache[file] = asset = Read(file, ext);
				if (asset is T t) return t;
			}
			return null;
		}

		static Object Read(string file, string ext)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			if (ext == ".prefab") return PrefabReader.Read(file, true)[0];
			// A .png gives an empty Sprite that has only its name, where Unity would load the
			// picture itself.
			if (ext == ".png") return new Sprite { name = name };
			if (ext == ".wav") return new AudioClip { name = name };
			return new TextAsset(File.ReadAllText(file)) { name = name };
		}
	}
}
