// Stand-in for the game's BaaS server (Kinvey-style): in-memory, loopback HTTP only.
// The data: collection name -> list of JSON documents (users live in the "user" collection), and
// the query language the TT* files send: string equality on dotted paths (such as "game._id" or
// "sender._id"), $in, $or; sort on dotted fields (numbers as numbers); resolve of KinveyRef fields into "_obj".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

internal class BaasStore
{
	readonly Dictionary<string, List<JsonObject>> collections = new Dictionary<string, List<JsonObject>> ();
	DateTime lastLmt = DateTime.MinValue;

	public List<JsonObject> Collection (string name)
	{
		List<JsonObject> list;
		if (!collections.TryGetValue (name, out list)) {
			list = new List<JsonObject> ();
			collections.Add (name, list);
		}
		return list;
	}

	public JsonObject FindById (string collection, string id)
	{
		List<JsonObject> list;
		if (!collections.TryGetValue (collection, out list))
			return null;
		return list.FirstOrDefault (d => IdOf (d) == id);
	}

	// Stores a new document: keeps a given _id, else makes one; sets _kmd {lmt, ect} and _acl {creator}.
	public JsonObject Insert (string collection, JsonObject doc, string creator)
	{
		string id = IdOf (doc) ?? Guid.NewGuid ().ToString ("N").Substring (0, 24);
		string now = Now ();
		doc ["_id"] = id;
		doc ["_kmd"] = new JsonObject { ["lmt"] = now, ["ect"] = now };
		doc ["_acl"] = new JsonObject { ["creator"] = creator ?? "kid" };
		Collection (collection).Add (doc);
		return doc;
	}

	// Update by id: the body's top-level fields replace the stored ones, and _kmd.lmt moves on.
	public JsonObject Update (JsonObject stored, JsonObject changes)
	{
		foreach (KeyValuePair<string, JsonNode> field in changes.ToList ())
			stored [field.Key] = field.Value == null ? null : field.Value.DeepClone ();
		Touch (stored);
		return stored;
	}

	public void Touch (JsonObject doc)
	{
		doc ["_kmd"] ["lmt"] = Now ();
	}

	public List<JsonObject> Find (string collection, JsonObject query)
	{
		List<JsonObject> list;
		if (!collections.TryGetValue (collection, out list))
			return new List<JsonObject> ();
		return list.Where (d => query == null || Matches (d, query)).ToList ();
	}

	public int Delete (string collection, JsonObject query)
	{
		List<JsonObject> list;
		if (!collections.TryGetValue (collection, out list))
			return 0;
		return list.RemoveAll (d => Matches (d, query));
	}

	// Times are ISO strings with milliseconds, strictly increasing, so sorting on _kmd.lmt follows
	// the order of writes.
	string Now ()
	{
		DateTime now = DateTime.UtcNow;
		if (now <= lastLmt)
			now = lastLmt.AddMilliseconds (1);
		lastLmt = now;
		return now.ToString ("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
	}

	public static string IdOf (JsonObject doc)
	{
		return Str (doc ["_id"]);
	}

	// The string in a JSON string value, else null.
	public static string Str (JsonNode node)
	{
		return node != null && node.GetValueKind () == JsonValueKind.String ? node.GetValue<string> () : null;
	}

	#region Query

	public static bool Matches (JsonObject doc, JsonObject query)
	{
		foreach (KeyValuePair<string, JsonNode> clause in query) {
			if (clause.Key == "$or") {
				if (!((JsonArray)clause.Value).Any (s => Matches (doc, (JsonObject)s)))
					return false;
			} else if (!FieldMatches (Get (doc, clause.Key), clause.Value)) {
				return false;
			}
		}
		return true;
	}

	// condition: a string, or {"$in":[strings]}.
	static bool FieldMatches (JsonNode value, JsonNode condition)
	{
		JsonObject ops = condition as JsonObject;
		if (ops != null)
			return ((JsonArray)ops ["$in"]).Any (c => Str (value) == Str (c));
		return Str (value) == Str (condition);
	}

	// Dotted path lookup: "sender._id" reads doc.sender._id (a KinveyRef's own _id).
	public static JsonNode Get (JsonObject doc, string path)
	{
		JsonNode node = doc;
		foreach (string part in path.Split ('.')) {
			JsonObject parent = node as JsonObject;
			if (parent == null || !parent.TryGetPropertyValue (part, out node))
				return null;
		}
		return node;
	}

	#endregion

	#region Sort

	// sort is {"field": 1 | -1, ...}; the order is stable for equal keys.
	public static List<JsonObject> Sort (List<JsonObject> docs, JsonObject sort)
	{
		if (sort == null)
			return docs;
		List<KeyValuePair<string, int>> keys = sort.Select (k => new KeyValuePair<string, int> (k.Key, (int)k.Value < 0 ? -1 : 1)).ToList ();
		return docs.OrderBy (d => d, Comparer<JsonObject>.Create ((x, y) => {
			foreach (KeyValuePair<string, int> key in keys) {
				int c = Compare (Get (x, key.Key), Get (y, key.Key));
				if (c != 0)
					return c * key.Value;
			}
			return 0;
		})).ToList ();
	}

	// Two numbers compare as numbers, anything else as strings.
	static int Compare (JsonNode x, JsonNode y)
	{
		if (x != null && y != null && x.GetValueKind () == JsonValueKind.Number && y.GetValueKind () == JsonValueKind.Number)
			return x.GetValue<double> ().CompareTo (y.GetValue<double> ());
		return string.CompareOrdinal (Str (x), Str (y));
	}

	#endregion

	#region Resolve

	// Kinvey resolve: a field holding {"_type":"KinveyRef","_collection":c,"_id":i} keeps those
	// keys and gains "_obj", the referenced document (TTRequestManager reads item._obj,
	// sender._obj, giver._obj). A reference to a missing document is left as it is.
	public JsonObject Resolve (JsonObject doc, IEnumerable<string> fields)
	{
		foreach (string field in fields) {
			JsonObject reference = Get (doc, field) as JsonObject;
			if (reference == null || Str (reference ["_type"]) != "KinveyRef")
				continue;
			string collection = Str (reference ["_collection"]);
			JsonObject target = collection == null ? null : FindById (collection, IdOf (reference));
			if (target != null)
				reference ["_obj"] = collection == "user" ? BaasServer.PublicUser (target) : target.DeepClone ();
		}
		return doc;
	}

	#endregion
}
