// Stand-in for UnityEngine's PlayerPrefs: ints, floats and strings by key, written to GAME_DATA_DIR/playerprefs.txt on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "playerprefs.txt";
		static Dictionary<string, object> s_Values;
		static string s_Folder;

		// The save folder: GAME_DATA_DIR, or "save" under the working folder.
		internal static string Folder
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : dir;
			}
		}

		// Forgets what was loaded; the next use reads GAME_DATA_DIR again.
		internal static void Reset()
		{
			s_Values = null;
			s_Folder = null;
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null) Load();
				return s_Values;
			}
		}

		// One entry a line: type letter (i, f, s), key and value, tab separated; tabs, newlines and backslashes escaped.
		static void Load()
		{
			s_Values = new Dictionary<string, object>();
			s_Folder = Folder;
			string path = Path.Combine(s_Folder, FileName);
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				switch (parts[0])
				{
					case "i": int i; if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) s_Values[key] = i; break;
					case "f": float f; if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) s_Values[key] = f; break;
					case "s": s_Values[key] = text; break;
				}
			}
		}

		/// <summary>
		/// Every Set and DeleteKey already calls Save, so the file is current after each change;
		/// Unity keeps changes in memory until Save is called or the application quits.
		/// </summary>
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			Directory.CreateDirectory(s_Folder);
			string path = Path.Combine(s_Folder, FileName);
			File.WriteAllText(path + ".tmp", sb.ToString(), Encoding.UTF8);
			File.Move(path + ".tmp", path, true);
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		// A key of another type reads as the default, as in Unity.
		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Save();
		}
	}
}
