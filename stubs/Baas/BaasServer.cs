// Stand-in for the game's BaaS server (Kinvey-style): in-memory, loopback HTTP only.
// Answers exactly the calls TTFBLogin, TTFBSocial, TTRequestManager and TTUIManager make:
//   POST   /user/<app>                  {"_socialIdentity":{"facebook":{"id",...}}}
//                                       201 + new user with _kmd.authtoken, or 206 + the user when known
//   POST   /user/<app>/login            same body: 200 + user with _kmd.authtoken
//   PUT    /user/<app>/<id>             Kinvey token: top-level fields replaced, 200 + user, 404
//   GET    /user/<app>/<id>?query={"friendIds":[fb ids]}
//                                       Kinvey token: 200 + array of users whose facebook id is listed, 204 if none
//   GET    /appdata/<app>/<coll>?query=[&sort=&resolve=]  200 + array
//   GET    /appdata/<app>/<coll>/<id>   200 + entity, 404
//   POST   /appdata/<app>/<coll>        201 + entity with _id, _kmd, _acl
//   PUT    /appdata/<app>/<coll>/<id>   top-level fields replaced, 200 + entity, 404
//   DELETE /appdata/<app>/<coll>?query= 200 {"count":n}
// appdata and the user GET/PUT need "Authorization: Kinvey <token>" with a token this server gave
// out (401 otherwise: a saved login outlives a restart of this server). Any other path is 404.
// Any app key is accepted; there is one store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class BaasServer : IDisposable
{
	readonly HttpListener listener;
	readonly Thread loop;
	readonly BaasStore store = new BaasStore ();
	readonly Dictionary<string, string> tokens = new Dictionary<string, string> ();
	readonly object gate = new object ();

	public int Port { get; private set; }

	public string Url { get { return "http://127.0.0.1:" + Port; } }

	// Where the one-line request log goes (method, path, status).
	public TextWriter Log { get; set; }

	BaasServer (HttpListener listener, int port)
	{
		this.listener = listener;
		Port = port;
		Log = Console.Out;
		Seed ();
		loop = new Thread (Serve) { IsBackground = true, Name = "Baas stand-in" };
		loop.Start ();
	}

	// Port 0 picks a free loopback port.
	public static BaasServer Start (int port)
	{
		for (int attempt = 0; ; attempt++) {
			int chosen = port != 0 ? port : FreePort ();
			HttpListener listener = new HttpListener ();
			listener.Prefixes.Add ("http://127.0.0.1:" + chosen + "/");
			try {
				listener.Start ();
				return new BaasServer (listener, chosen);
			} catch (HttpListenerException) {
				listener.Close ();
				if (port != 0 || attempt >= 10)
					throw;
			}
		}
	}

	static int FreePort ()
	{
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		return port;
	}

	public void Dispose ()
	{
		listener.Stop ();
		listener.Close ();
		loop.Join (2000);
	}

	#region Seed and direct access (for tests)

	// Data the game reads but never writes: the game "pegacorn" and its inventory, which
	// RetrieveAllItems lists by {"game._id":"pegacorn"} and RetrieveItem reads by id (only
	// status "active" counts for the game).
	void Seed ()
	{
		Insert ("game", "{\"_id\":\"pegacorn\",\"name\":\"Pegacorn\"}");
		string game = "\"game\":{\"_type\":\"KinveyRef\",\"_collection\":\"game\",\"_id\":\"pegacorn\"}";
		Insert ("inventory", "{\"_id\":\"life\",\"name\":\"Life\",\"description\":\"One extra life\",\"status\":\"active\"," + game + "}");
		Insert ("inventory", "{\"_id\":\"coins\",\"name\":\"Coins\",\"description\":\"A bag of 100 coins\",\"status\":\"active\"," + game + "}");
		Insert ("inventory", "{\"_id\":\"old-gift\",\"name\":\"Old gift\",\"description\":\"No longer given\",\"status\":\"inactive\"," + game + "}");
	}

	// Stores a document as a POST would, keeping its _id.
	public void Insert (string collection, string json)
	{
		lock (gate) {
			store.Insert (collection, ParseObject (json), null);
		}
	}

	// Copies of the collection's documents, in stored order.
	public JsonArray Find (string collection)
	{
		lock (gate) {
			List<JsonObject> found = store.Find (collection, null);
			return new JsonArray (found.Select (d => d.DeepClone ()).ToArray ());
		}
	}

	#endregion

	#region HTTP

	void Serve ()
	{
		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext ();
			} catch (Exception) {
				return; // stopped
			}
			try {
				Handle (context);
			} catch (Exception e) {
				// a client that went away mid-answer
				Log.WriteLine ("Baas stand-in: " + e.Message);
			}
		}
	}

	class Reply
	{
		public int Status;
		public JsonNode Body;

		public Reply (int status, JsonNode body)
		{
			Status = status;
			Body = body;
		}
	}

	void Handle (HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string raw = request.RawUrl;
		int q = raw.IndexOf ('?');
		string path = q < 0 ? raw : raw.Substring (0, q);
		Dictionary<string, string> args = ParseArgs (q < 0 ? string.Empty : raw.Substring (q + 1));

		Reply reply;
		try {
			string body = null;
			if (request.HasEntityBody) {
				using (StreamReader reader = new StreamReader (request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd ();
			}
			lock (gate) {
				reply = Route (request.HttpMethod, path, args, request.Headers ["Authorization"], body);
			}
		} catch (Exception e) {
			reply = Error (500, "KinveyInternalErrorRetry", e.GetType ().Name + ": " + e.Message);
		}

		HttpListenerResponse response = context.Response;
		response.StatusCode = reply.Status;
		if (reply.Body != null) {
			byte[] bytes = Encoding.UTF8.GetBytes (reply.Body.ToJsonString ());
			response.ContentType = "application/json; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write (bytes, 0, bytes.Length);
		} else {
			response.ContentLength64 = 0;
		}
		response.Close ();

		Log.WriteLine (request.HttpMethod + " " + path + " " + reply.Status);
	}

	// query, sort and resolve come as they are in the URL (raw JSON, maybe percent-encoded).
	static Dictionary<string, string> ParseArgs (string queryString)
	{
		Dictionary<string, string> args = new Dictionary<string, string> ();
		foreach (string pair in queryString.Split ('&')) {
			if (pair.Length == 0)
				continue;
			int eq = pair.IndexOf ('=');
			args [Uri.UnescapeDataString (pair.Substring (0, eq))] = Uri.UnescapeDataString (pair.Substring (eq + 1));
		}
		return args;
	}

	Reply Route (string method, string path, Dictionary<string, string> args, string authorization, string body)
	{
		string[] parts = path.Split (new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select (Uri.UnescapeDataString).ToArray ();
		if (parts.Length >= 2 && parts [0] == "user")
			return RouteUser (method, parts, args, authorization, body);
		if (parts.Length >= 3 && parts [0] == "appdata")
			return RouteAppdata (method, parts, args, authorization, body);
		return Error (404, "NotFound", "no such endpoint: " + method + " " + path);
	}

	#endregion

	#region Users

	Reply RouteUser (string method, string[] parts, Dictionary<string, string> args, string authorization, string body)
	{
		if (parts.Length == 2 && method == "POST")
			return Signup (ParseObject (body));
		if (parts.Length == 3 && parts [2] == "login" && method == "POST")
			return Login (ParseObject (body));

		string caller = SessionUser (authorization);
		if (caller == null)
			return Error (401, "InvalidCredentials", "a valid Kinvey session token is required");

		if (parts.Length == 3 && method == "GET")
			return FriendsQuery (ParseObject (args ["query"]));
		if (parts.Length == 3 && method == "PUT") {
			JsonObject user = store.FindById ("user", parts [2]);
			if (user == null)
				return Error (404, "UserNotFound", "no user " + parts [2]);
			return new Reply (200, store.Update (user, ParseObject (body)).DeepClone ());
		}
		return Error (404, "NotFound", "no such user endpoint: " + method + " /" + string.Join ("/", parts));
	}

	// New social identity: 201 with the new user and a session token. Known one: 206 with the
	// user (TTFBLogin then logs in to get a token); the identity's sent fields are merged in.
	Reply Signup (JsonObject body)
	{
		JsonObject identity;
		string provider;
		string socialId;
		ReadIdentity (body, out identity, out provider, out socialId);

		JsonObject known = FindBySocialId (provider, socialId);
		if (known != null) {
			JsonObject stored = (JsonObject)known ["_socialIdentity"] [provider];
			foreach (KeyValuePair<string, JsonNode> field in identity.ToList ())
				stored [field.Key] = field.Value == null ? null : field.Value.DeepClone ();
			store.Touch (known);
			return new Reply (206, known.DeepClone ());
		}

		string id = Guid.NewGuid ().ToString ("N").Substring (0, 24);
		JsonObject user = new JsonObject {
			["_id"] = id,
			["username"] = Guid.NewGuid ().ToString (),
			["_socialIdentity"] = new JsonObject { [provider] = identity.DeepClone () }
		};
		store.Insert ("user", user, id);
		return new Reply (201, WithToken (user));
	}

	Reply Login (JsonObject body)
	{
		JsonObject identity;
		string provider;
		string socialId;
		ReadIdentity (body, out identity, out provider, out socialId);
		return new Reply (200, WithToken (FindBySocialId (provider, socialId)));
	}

	// TTFBSocial.RetrieveUsers: {"friendIds":[facebook ids]} on GET /user/<app>/<own id>.
	Reply FriendsQuery (JsonObject query)
	{
		JsonArray ids = (JsonArray)query ["friendIds"];
		JsonObject filter = new JsonObject {
			["_socialIdentity.facebook.id"] = new JsonObject { ["$in"] = ids.DeepClone () }
		};
		List<JsonObject> found = store.Find ("user", filter);
		if (found.Count == 0)
			return new Reply (204, null);
		return new Reply (200, new JsonArray (found.Select (u => (JsonNode)PublicUser (u)).ToArray ()));
	}

	static void ReadIdentity (JsonObject body, out JsonObject identity, out string provider, out string socialId)
	{
		KeyValuePair<string, JsonNode> social = ((JsonObject)body ["_socialIdentity"]).First ();
		provider = social.Key;
		identity = (JsonObject)social.Value;
		socialId = BaasStore.Str (identity ["id"]);
	}

	JsonObject FindBySocialId (string provider, string socialId)
	{
		JsonObject filter = new JsonObject { ["_socialIdentity." + provider + ".id"] = socialId };
		return store.Find ("user", filter).FirstOrDefault ();
	}

	JsonObject WithToken (JsonObject user)
	{
		string token = Guid.NewGuid ().ToString ("N");
		tokens [token] = BaasStore.IdOf (user);
		JsonObject copy = (JsonObject)user.DeepClone ();
		((JsonObject)copy ["_kmd"]) ["authtoken"] = token;
		return copy;
	}

	// A user as others see it: no social access tokens.
	internal static JsonObject PublicUser (JsonObject user)
	{
		JsonObject copy = (JsonObject)user.DeepClone ();
		foreach (KeyValuePair<string, JsonNode> provider in (JsonObject)copy ["_socialIdentity"])
			((JsonObject)provider.Value).Remove ("access_token");
		return copy;
	}

	#endregion

	#region Appdata

	Reply RouteAppdata (string method, string[] parts, Dictionary<string, string> args, string authorization, string body)
	{
		string caller = SessionUser (authorization);
		if (caller == null)
			return Error (401, "InvalidCredentials", "a valid Kinvey session token is required");

		string collection = parts [2];
		if (parts.Length == 3) {
			switch (method) {
			case "GET":
				List<JsonObject> found = Query (collection, args);
				return new Reply (200, new JsonArray (found.Select (d => (JsonNode)Resolved (d, args)).ToArray ()));
			case "POST":
				return new Reply (201, store.Insert (collection, ParseObject (body), caller).DeepClone ());
			case "DELETE":
				return new Reply (200, new JsonObject { ["count"] = store.Delete (collection, ParseObject (args ["query"])) });
			}
		} else if (parts.Length == 4) {
			JsonObject doc = store.FindById (collection, parts [3]);
			if (doc == null)
				return Error (404, "EntityNotFound", "no entity " + parts [3] + " in " + collection);
			switch (method) {
			case "GET":
				return new Reply (200, Resolved (doc, args));
			case "PUT":
				return new Reply (200, store.Update (doc, ParseObject (body)).DeepClone ());
			}
		}
		return Error (404, "NotFound", "no such appdata endpoint: " + method + " /" + string.Join ("/", parts));
	}

	List<JsonObject> Query (string collection, Dictionary<string, string> args)
	{
		string sort;
		List<JsonObject> found = store.Find (collection, ParseObject (args ["query"]));
		return BaasStore.Sort (found, args.TryGetValue ("sort", out sort) ? ParseObject (sort) : null);
	}

	JsonObject Resolved (JsonObject doc, Dictionary<string, string> args)
	{
		JsonObject copy = (JsonObject)doc.DeepClone ();
		string resolve;
		if (args.TryGetValue ("resolve", out resolve))
			store.Resolve (copy, resolve.Split (new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select (f => f.Trim ()));
		return copy;
	}

	#endregion

	#region Helpers

	string SessionUser (string authorization)
	{
		string user;
		if (authorization != null && authorization.StartsWith ("Kinvey ", StringComparison.Ordinal) &&
		    tokens.TryGetValue (authorization.Substring (7).Trim (), out user) && store.FindById ("user", user) != null)
			return user;
		return null;
	}

	static JsonObject ParseObject (string json)
	{
		return (JsonObject)JsonNode.Parse (json);
	}

	static Reply Error (int status, string error, string description)
	{
		return new Reply (status, new JsonObject { ["error"] = error, ["description"] = description, ["debug"] = "" });
	}

	#endregion
}
