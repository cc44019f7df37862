// Stand-in for UnityEngine's Resources, TextAsset and ScriptableObject (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;
		internal TextAsset(string name, string content) { this.name = name; this.content = content; }
		public string text { get { return content; } }
	}

	public class ScriptableObject : Object { }

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, null); }

		/// <summary>
		/// A prefab from Engine's registry, a TextAsset from a file under Engine.ResourcesPath (any extension),
		/// or, for an asset type such as Texture2D or AudioClip, a blank placeholder named after the path;
		/// anything else is null, as a missing asset is in Unity. The same path gives the same object.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			if (type == null) Engine.assetTypes.TryGetValue(path, out type);
			GameObject prefab = Engine.Prefab(path);
			if (prefab != null)
			{
				if (type == null || type.IsAssignableFrom(typeof(GameObject))) return prefab;
				if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			}
			if (type == null || type == typeof(Object) || type == typeof(TextAsset))
			{
				string file = FindFile(path);
				if (file != null) return Text(file);
			}
			if (type == null || type == typeof(Object) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || type == typeof(TextAsset)
				|| typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type))
				return null;
			string key = type.FullName + ":" + path;
			Object o;
			if (!cache.TryGetValue(key, out o))
			{
				o = (Object)Activator.CreateInstance(type, true);
				o.name = path.Substring(path.LastIndexOf('/') + 1);
				cache[key] = o;
			}
			return o;
		}

		/// <summary>The text files in the folder and its subfolders, as TextAssets.</summary>
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(Engine.ResourcesPath, path);
			if (!type.IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta"))
				.OrderBy(f => f, StringComparer.Ordinal).Select(f => (Object)Text(f)).ToArray();
		}

		/// <summary>Nothing is held that could be freed; the returned operation is already done.</summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }

		static string FindFile(string path)
		{
			string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
				.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase));
		}

		static TextAsset Text(string file)
		{
			string key = "file:" + Path.GetFullPath(file);
			Object o;
			if (!cache.TryGetValue(key, out o)) cache[key] = o = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
			return (TextAsset)o;
		}
	}
}
