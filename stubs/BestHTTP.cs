// Stand-in for the BestHTTP plug-in (namespace BestHTTP: HTTPRequest, HTTPResponse,
// HTTPMethods, OnRequestFinishedDelegate, HTTPManager).
// Requests go out through System.Net.Http on a background task. The game sends only
// to its game server, https://baas.kinvey.com, whose address is replaced by the
// BAAS_URL environment variable (e.g. http://127.0.0.1:8470); with BAAS_URL unset,
// nothing is sent and the request finishes with a null response. Finished requests
// are queued and their callbacks run on the game's thread in HTTPManager.OnUpdate,
// once per frame (UnityEngine.Engine.OnFrame).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public enum HTTPMethods
	{
		Get,
		Post,
		Put,
		Delete
	}

	public delegate void OnRequestFinishedDelegate (HTTPRequest originalRequest, HTTPResponse response);

	public class HTTPRequest
	{
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>> ();

		public Uri Uri { get; private set; }
		public HTTPMethods MethodType { get; private set; }
		internal OnRequestFinishedDelegate Callback { get; private set; }
		public byte[] RawData { get; set; }
		// Set when the request has finished; null after a failure or when nothing was sent.
		public HTTPResponse Response { get; internal set; }
		// Why the response is null, logged on the game thread before the callback runs.
		internal string Failure { get; set; }

		public HTTPRequest (Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			Uri = uri;
			MethodType = methodType;
			Callback = callback;
		}

		public void SetHeader (string name, string value)
		{
			headers.Add (new KeyValuePair<string, string> (name, value));
		}

		public HTTPRequest Send ()
		{
			HTTPManager.SendRequest (this);
			return this;
		}

		internal IEnumerable<KeyValuePair<string, string>> Headers {
			get { return headers; }
		}
	}

	public class HTTPResponse
	{
		string text;

		public int StatusCode { get; private set; }
		public byte[] Data { get; private set; }

		public string DataAsText {
			get {
				if (text == null) {
					text = Encoding.UTF8.GetString (Data);
				}
				return text;
			}
		}

		internal HTTPResponse (int statusCode, byte[] data)
		{
			StatusCode = statusCode;
			Data = data;
		}
	}

	public static class HTTPManager
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (30) };
		static readonly ConcurrentQueue<HTTPRequest> finished = new ConcurrentQueue<HTTPRequest> ();
		// Requests sent whose callback has not run yet.
		static int pending;

		// True when no request is in flight and no callback is waiting to run.
		public static bool Idle {
			get { return Volatile.Read (ref pending) == 0; }
		}

		// Runs the callbacks of the requests that have finished, on the calling (game) thread.
		// A callback that throws is logged, as Unity logs an exception in Update, and the rest still run.
		public static void OnUpdate ()
		{
			int count = finished.Count;
			HTTPRequest request;
			while (count-- > 0 && finished.TryDequeue (out request)) {
				try {
					if (request.Response == null && request.Failure != null) {
						Debug.LogWarning ("BestHTTP: " + request.MethodType + " " + request.Uri.GetLeftPart (UriPartial.Path) + " failed: " + request.Failure);
					}
					request.Callback (request, request.Response);
				} catch (Exception e) {
					Debug.LogError ("BestHTTP: callback for " + request.MethodType + " " + request.Uri + " threw " + e);
				} finally {
					Interlocked.Decrement (ref pending);
				}
			}
		}

		internal static void SendRequest (HTTPRequest request)
		{
			// Subscribed again on each send, so an Engine.Reset that cleared OnFrame does not lose it.
			Hook ();
			Interlocked.Increment (ref pending);

			Uri target = MapAddress (request.Uri);
			if (target == null) {
				Finish (request, null);
				return;
			}

			HttpRequestMessage message;
			try {
				message = BuildMessage (request, target);
			} catch (Exception e) {
				request.Failure = "bad request: " + e.Message;
				Finish (request, null);
				return;
			}
			Task.Run (async () => {
				HTTPResponse response = null;
				try {
					using (HttpResponseMessage reply = await client.SendAsync (message).ConfigureAwait (false)) {
						byte[] data = await reply.Content.ReadAsByteArrayAsync ().ConfigureAwait (false);
						response = new HTTPResponse ((int)reply.StatusCode, data);
					}
				} catch (Exception e) {
					request.Failure = e.Message;
				} finally {
					message.Dispose ();
				}
				Finish (request, response);
			});
		}

		static void Hook ()
		{
			Engine.OnFrame -= OnUpdate;
			Engine.OnFrame += OnUpdate;
		}

		static void Finish (HTTPRequest request, HTTPResponse response)
		{
			request.Response = response;
			finished.Enqueue (request);
		}

		static Uri MapAddress (Uri uri)
		{
			string baas = Environment.GetEnvironmentVariable ("BAAS_URL");
			if (string.IsNullOrEmpty (baas)) {
				Debug.LogWarning ("BestHTTP: BAAS_URL is unset, " + uri.GetLeftPart (UriPartial.Path) + " not sent");
				return null;
			}
			return new Uri (baas.TrimEnd ('/') + uri.PathAndQuery);
		}

		static HttpRequestMessage BuildMessage (HTTPRequest request, Uri target)
		{
			HttpRequestMessage message = new HttpRequestMessage (ToHttpMethod (request.MethodType), target);
			if (request.RawData != null) {
				message.Content = new ByteArrayContent (request.RawData);
			}
			foreach (KeyValuePair<string, string> header in request.Headers) {
				// Content-Type is a content header, set only on requests with a body.
				if (header.Key == "Content-Type") {
					message.Content.Headers.TryAddWithoutValidation ("Content-Type", header.Value);
				} else {
					message.Headers.TryAddWithoutValidation (header.Key, header.Value);
				}
			}
			return message;
		}

		static HttpMethod ToHttpMethod (HTTPMethods method)
		{
			switch (method) {
			case HTTPMethods.Get:
				return HttpMethod.Get;
			case HTTPMethods.Post:
				return HttpMethod.Post;
			case HTTPMethods.Put:
				return HttpMethod.Put;
			default:
				return HttpMethod.Delete;
			}
		}
	}
}
