// Stand-in for UnityEngine's Resources and TextAsset: prefabs the host registers by path, and text files from the
// Resources folder next to the program (Unity drops the file's last extension: "a.json" is the file "a.json.txt").
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_Text;

		public TextAsset(string text) { m_Text = text; }

		public string text { get { return m_Text; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		// Host hook: makes the prefab loadable by path and marks its hierarchy as an asset (no messages, not found,
		// no triggers); the host registers it before it adds components. Instantiate clones of it are scene objects.
		public static void Register(string path, GameObject prefab)
		{
			prefab.m_Asset = true;
			s_Assets[path] = prefab;
		}

		internal static void Reset() { s_Assets.Clear(); }

		public static Object Load(string path)
		{
			Object o;
			if (s_Assets.TryGetValue(path, out o) && o) return o;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(dir)) return null;
			string wanted = path.Replace('\\', '/');
			foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
			{
				string rel = Path.GetRelativePath(dir, file).Replace('\\', '/');
				string ext = Path.GetExtension(rel);
				string stem = ext.Length > 0 ? rel.Substring(0, rel.Length - ext.Length) : rel;
				if (stem != wanted) continue;
				TextAsset t = new TextAsset(File.ReadAllText(file));
				t.name = Path.GetFileName(stem);
				s_Assets[path] = t;
				return t;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}
}
