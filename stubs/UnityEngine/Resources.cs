// Stand-in for Unity's Resources (UnityEngine): loads from the Resources folder copied next to the assembly. A TextAsset
// is <path>.json, .txt or .csv; a GameObject is a prefab description <path>.prefab; art of any other type is a blank
// placeholder named after its path, never an error.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

		internal static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T) Load(path, typeof(T));
		}

		internal static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object asset;
			if (_cache.TryGetValue(key, out asset) && asset != null)
			{
				return asset;
			}

			asset = Read(path, type);
			_cache[key] = asset;
			return asset;
		}

		private static Object Read(string path, Type type)
		{
			string file = Path.Combine(Root, path);
			if (type == typeof(TextAsset))
			{
				foreach (var extension in new[] { ".json", ".txt", ".csv" })
				{
					if (File.Exists(file + extension))
					{
						return new TextAsset(File.ReadAllText(file + extension)) { name = Path.GetFileName(path) };
					}
				}

				return null;
			}

			if (type == typeof(GameObject))
			{
				return File.Exists(file + ".prefab") ? Prefabs.LoadAsset(File.ReadAllText(file + ".prefab"), Path.GetFileName(path)) : null;
			}

			if (typeof(Component).IsAssignableFrom(type))
			{
				var prefab = Load<GameObject>(path);
				return prefab == null ? null : prefab.GetComponent(type);
			}

			var placeholder = (Object) Activator.CreateInstance(type);
			placeholder.name = Path.GetFileName(path);
			return placeholder;
		}

		internal static void Reset()
		{
			_cache.Clear();
		}
	}
}
