// Stand-in for the game's BaaS server (Kinvey-style): in-memory, loopback HTTP only.
// The data: collection name -> list of JSON documents (users live in the "user" collection), and
// the query language the TT* files send: field equality (dotted paths such as "game._id" or
// "sender._id"), $in, $or, $and; sort on dotted fields; resolve of KinveyRef fields into "_obj".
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
		if (id == null || !collections.TryGetValue (collection, out list))
			return null;
		return list.FirstOrDefault (d => IdOf (d) == id);
	}

	// Stores a new document: keeps a given _id, else makes one; sets _kmd {lmt, ect} and _acl {creator}.
	public JsonObject Insert (string collection, JsonObject doc, string creator)
	{
		string id = IdOf (doc);
		if (string.IsNullOrEmpty (id))
			id = Guid.NewGuid ().ToString ("N").Substring (0, 24);
		if (FindById (collection, id) != null)
			throw new InvalidOperationException ("entity " + id + " already exists in " + collection);

		string now = Now ();
		doc ["_id"] = id;
		doc ["_kmd"] = new JsonObject { ["lmt"] = now, ["ect"] = now };
		doc ["_acl"] = new JsonObject { ["creator"] = creator ?? "kid" };
		Collection (collection).Add (doc);
		return doc;
	}

	// Update by id: the body's top-level fields replace the stored ones; _id, _kmd and _acl stay
	// the server's, and _kmd.lmt moves on.
	public JsonObject Update (JsonObject stored, JsonObject changes)
	{
		foreach (KeyValuePair<string, JsonNode> field in changes.ToList ()) {
			if (field.Key == "_id" || field.Key == "_kmd" || field.Key == "_acl")
				continue;
			stored [field.Key] = field.Value == null ? null : field.Value.DeepClone ();
		}
		Touch (stored);
		return stored;
	}

	public void Touch (JsonObject doc)
	{
		JsonObject kmd = doc ["_kmd"] as JsonObject;
		if (kmd == null) {
			kmd = new JsonObject ();
			doc ["_kmd"] = kmd;
		}
		kmd ["lmt"] = Now ();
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

	static double Num (JsonNode node)
	{
		return double.Parse (node.ToJsonString (), CultureInfo.InvariantCulture);
	}

	#region Query

	public static bool Matches (JsonObject doc, JsonObject query)
	{
		foreach (KeyValuePair<string, JsonNode> clause in query) {
			if (clause.Key == "$or" || clause.Key == "$and") {
				JsonArray parts = clause.Value as JsonArray;
				if (parts == null)
					throw new FormatException (clause.Key + " needs an array");
				List<JsonObject> subs = parts.Select (p => p as JsonObject ?? throw new FormatException (clause.Key + " needs objects")).ToList ();
				bool ok = clause.Key == "$or" ? subs.Any (s => Matches (doc, s)) : subs.All (s => Matches (doc, s));
				if (!ok)
					return false;
			} else if (clause.Key.StartsWith ("$", StringComparison.Ordinal)) {
				throw new FormatException ("unsupported query operator " + clause.Key);
			} else if (!FieldMatches (Get (doc, clause.Key), clause.Value)) {
				return false;
			}
		}
		return true;
	}

	static bool FieldMatches (JsonNode value, JsonNode condition)
	{
		JsonObject ops = condition as JsonObject;
		if (ops != null && ops.Count > 0 && ops.All (o => o.Key.StartsWith ("$", StringComparison.Ordinal))) {
			foreach (KeyValuePair<string, JsonNode> op in ops) {
				if (op.Key != "$in")
					throw new FormatException ("unsupported query operator " + op.Key);
				JsonArray choices = op.Value as JsonArray;
				if (choices == null)
					throw new FormatException ("$in needs an array");
				if (!choices.Any (c => EqualsOrContains (value, c)))
					return false;
			}
			return true;
		}
		return EqualsOrContains (value, condition);
	}

	// Mongo equality: an array field matches when one of its elements is equal; null matches a
	// missing field.
	static bool EqualsOrContains (JsonNode value, JsonNode wanted)
	{
		if (ValueEquals (value, wanted))
			return true;
		JsonArray array = value as JsonArray;
		return array != null && array.Any (e => ValueEquals (e, wanted));
	}

	static bool ValueEquals (JsonNode a, JsonNode b)
	{
		if (a == null || b == null)
			return a == null && b == null;
		if (a.GetValueKind () == JsonValueKind.Number && b.GetValueKind () == JsonValueKind.Number)
			return Num (a) == Num (b);
		return JsonNode.DeepEquals (a, b);
	}

	// Dotted path lookup: "sender._id" reads doc.sender._id (a KinveyRef's own _id).
	public static JsonNode Get (JsonObject doc, string path)
	{
		JsonNode node = doc;
		foreach (string part in path.Split ('.')) {
			JsonObject obj = node as JsonObject;
			if (obj == null || !obj.TryGetPropertyValue (part, out node))
				return null;
		}
		return node;
	}

	#endregion

	#region Sort

	// sort is {"field": 1 | -1, ...}; the order is stable for equal keys.
	public static List<JsonObject> Sort (List<JsonObject> docs, JsonObject sort)
	{
		if (sort == null || sort.Count == 0)
			return docs;
		List<KeyValuePair<string, int>> keys = sort.Select (k => new KeyValuePair<string, int> (k.Key, k.Value != null && k.Value.GetValueKind () == JsonValueKind.Number && Num (k.Value) < 0 ? -1 : 1)).ToList ();
		return docs.OrderBy (d => d, Comparer<JsonObject>.Create ((x, y) => {
			foreach (KeyValuePair<string, int> key in keys) {
				int c = Compare (Get (x, key.Key), Get (y, key.Key));
				if (c != 0)
					return c * key.Value;
			}
			return 0;
		})).ToList ();
	}

	// Missing/null sorts first, then numbers, then strings, then anything else (as JSON text).
	static int Compare (JsonNode a, JsonNode b)
	{
		int rank = Rank (a).CompareTo (Rank (b));
		if (rank != 0 || a == null)
			return rank;
		switch (a.GetValueKind ()) {
		case JsonValueKind.Number:
			return Num (a).CompareTo (Num (b));
		case JsonValueKind.String:
			return string.CompareOrdinal (Str (a), Str (b));
		default:
			return string.CompareOrdinal (a.ToJsonString (), b.ToJsonString ());
		}
	}

	static int Rank (JsonNode n)
	{
		if (n == null)
			return 0;
		switch (n.GetValueKind ()) {
		case JsonValueKind.Null:
			return 0;
		case JsonValueKind.Number:
			return 1;
		case JsonValueKind.String:
			return 2;
		default:
			return 3;
		}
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
