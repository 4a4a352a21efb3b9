// Stand-in for Easy Save 2 (ES2): arrays and 2D arrays saved by key.
// All keys live in one JSON file, es2.json, in PlayerPrefs' save folder
// (GAME_DATA_DIR), read again on every call. Each entry holds the
// shape ([n] or [rows, columns]) and the values in row order.
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

public class ES2
{
	const string FileName = "es2.json";

	public static void Save<T> (T[] param, string identifier)
	{
		JsonObject entry = new JsonObject ();
		entry ["shape"] = new JsonArray (param.Length);
		entry ["data"] = JsonSerializer.SerializeToNode (param);
		Write (identifier, entry);
	}

	public static void Save<T> (T[,] param, string identifier)
	{
		int rows = param.GetLength (0);
		int columns = param.GetLength (1);
		T[] flat = new T[rows * columns];
		for (int r = 0; r < rows; r++) {
			for (int c = 0; c < columns; c++) {
				flat [r * columns + c] = param [r, c];
			}
		}
		JsonObject entry = new JsonObject ();
		entry ["shape"] = new JsonArray (rows, columns);
		entry ["data"] = JsonSerializer.SerializeToNode (flat);
		Write (identifier, entry);
	}

	public static T[] LoadArray<T> (string identifier)
	{
		JsonNode entry = Read (identifier);
		JsonArray shape = entry ["shape"].AsArray ();
		if (shape.Count != 1) {
			throw new InvalidOperationException ("ES2: \"" + identifier + "\" is not a 1D array");
		}
		return entry ["data"].Deserialize<T[]> ();
	}

	public static T[,] Load2DArray<T> (string identifier)
	{
		JsonNode entry = Read (identifier);
		JsonArray shape = entry ["shape"].AsArray ();
		if (shape.Count != 2) {
			throw new InvalidOperationException ("ES2: \"" + identifier + "\" is not a 2D array");
		}
		int rows = (int)shape [0];
		int columns = (int)shape [1];
		T[] flat = entry ["data"].Deserialize<T[]> ();
		if (flat.Length != rows * columns) {
			throw new InvalidDataException ("ES2: \"" + identifier + "\" holds " + flat.Length + " values for a " + rows + "x" + columns + " array");
		}
		T[,] result = new T[rows, columns];
		for (int r = 0; r < rows; r++) {
			for (int c = 0; c < columns; c++) {
				result [r, c] = flat [r * columns + c];
			}
		}
		return result;
	}

	public static bool Exists (string identifier)
	{
		return LoadAll ().ContainsKey (identifier);
	}

	static string FilePath ()
	{
		return Path.Combine (UnityEngine.PlayerPrefs.Folder, FileName);
	}

	static JsonObject LoadAll ()
	{
		string path = FilePath ();
		if (!File.Exists (path)) {
			return new JsonObject ();
		}
		return JsonNode.Parse (File.ReadAllText (path)).AsObject ();
	}

	static JsonNode Read (string identifier)
	{
		JsonNode entry;
		if (!LoadAll ().TryGetPropertyValue (identifier, out entry) || entry == null) {
			throw new InvalidOperationException ("ES2: no data saved as \"" + identifier + "\"");
		}
		return entry;
	}

	static void Write (string identifier, JsonObject entry)
	{
		JsonObject all = LoadAll ();
		all [identifier] = entry;
		string path = FilePath ();
		Directory.CreateDirectory (Path.GetDirectoryName (path));
		// Written beside the file and moved over it, so a crash never leaves half a file.
		string temp = path + ".tmp";
		File.WriteAllText (temp, all.ToJsonString (new JsonSerializerOptions { WriteIndented = true }));
		File.Move (temp, path, true);
	}
}
