/*
 * Reads and writes the backend's inventory and request collections with BestHTTP, authorised by
 * TTLoginManager.SessionToken. Every call is asynchronous: it builds a URL under
 * API_URL/appdata/API_KEY, sets the auth and version headers, sends, and answers through its
 * callback from the response handler. HTTP errors and missing responses report null or false. A
 * request starts as "created" through CreateRequest and is then moved to accepted, denied or
 * viewed by PUT. RetrieveAllRequests chains RetrieveAllItems into RetrieveRequests, which passes
 * its results through CleanRequests to delete self-addressed and duplicate requests on the server
 * before returning the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using LitJson;
using UnityEngine;

using BestHTTP;

/// <summary>
/// Values stored in a request's "status" field. RetrieveRequests matches only CREATED (for the
/// giver) and ACCEPTED (for the sender), so DENIED and VIEWED requests drop out of its results.
/// </summary>
public sealed class TTRequestStatus
{
	public const string CREATED = "created";
	public const string ACCEPTED = "accepted";
	public const string DENIED = "denied";
	public const string VIEWED = "viewed";
}

public static class TTRequestManager
{
	#region Retrieve Items (Single)

	/// <summary>
	/// Null or empty ids call back with null at once, before any request. Otherwise the callback
	/// gets the item only on a 200 response whose status is "active"; an inactive item, an error
	/// code or no response gives null.
	/// </summary>
	public static void RetrieveItem(string itemId, Action<TTInventory> callback)
	{
		if (itemId == null || itemId == string.Empty)
		{
			Debug.LogError ("TTRequestManager: Item ID cannot be null");
			if (callback != null)
				callback(null);
			return;
		}

		HTTPRequest request = new HTTPRequest(new System.Uri(TTConstants.API_URL + "/appdata/" + TTConstants.API_KEY + "/inventory/" + itemId), HTTPMethods.Get,
		                                          delegate(HTTPRequest origin, HTTPResponse response)
		                                          {
														 if (response != null && response.StatusCode == 200)
			                                             {
			                                                JsonData jsonReturns = JsonMapper.ToObject(response.DataAsText);
															// The explicit cast needs "status" to be a JSON
															// string; otherwise LitJson throws inside the
															// handler before the callback runs.
															if((string)jsonReturns["status"] == "active")
															{
				                                                TTInventory inventoryItem = new TTInventory (response.DataAsText);
				
																Debug.Log ("TTRequestManager: Item retrieved");
				                                                if (callback != null)
				                                                    callback(inventoryItem);
															}
															else
															{
																Debug.LogWarning ("TTRequestManager: Item is not active");
																if (callback != null)
																	callback(null);
															}
		                                                 }
														 else
														 {
															Debug.LogError ("TTRequestManager: Bad status code in retrieving leaderboard (" + (response != null ? response.StatusCode.ToString() : "no answer") + ")");
			                                                if (callback != null)
			                                                    callback(null);
														 }
		                                          });
		// SessionToken is read when the request is built; before any login it may be null or
		// empty, and the header then holds only the scheme word.
		request.SetHeader("Authorization", "Kinvey " + TTLoginManager.SessionToken);
		request.SetHeader("X-Kinvey-API-Version", TTConstants.API_VERSION);
		request.Send ();
	}

	#endregion

	#region Retrieve Items (All)

	/// <summary>
	/// The server filters by game._id equal to GAME_ID, and "active" is checked on this side. If no
	/// active item is found the callback gets null, not an empty array, so callers test for null.
	/// </summary>
	public static void RetrieveAllItems(Action<TTInventory[]> callback)
	{
		HTTPRequest request = new HTTPRequest(new System.Uri(TTConstants.API_URL + "/appdata/" + TTConstants.API_KEY + "/inventory?query={\"game._id\":\"" + TTConstants.GAME_ID + "\"}"), HTTPMethods.Get,
		                                          delegate(HTTPRequest origin, HTTPResponse response)
		                                          {
														 if (response != null && response.StatusCode == 200)
			                                             {	
			                                                JsonData jsonReturns = JsonMapper.ToObject(response.DataAsText);
															List<TTInventory> inventoryItems = new List<TTInventory>();
															for(int i = 0;i < jsonReturns.Count;++i)
															{
																// Each element is serialised back to JSON so that
																// TTInventory parses the same shape as in
																// RetrieveItem.
																if((string)jsonReturns[i]["status"] == "active")
																	inventoryItems.Add (new TTInventory(jsonReturns[i].ToJson()));
															}
															
															if(inventoryItems.Count < 1)
															{
																Debug.LogWarning ("TTRequestManager: No item found");
				                                                if (callback != null)
				                                                    callback(null);
															}
															else
															{
																Debug.Log ("TTRequestManager: All items retrieved");
				                                                if (callback != null)
				                                                    callback(inventoryItems.ToArray());
															}
		                                                 }
														 else
														 {
															Debug.LogError ("TTRequestManager: Bad status code in retrieving leaderboard (" + (response != null ? response.StatusCode.ToString() : "no answer") + ")");
			                                                if (callback != null)
			                                                    callback(null);
														 }
		                                          });
		request.SetHeader("Authorization", "Kinvey " + TTLoginManager.SessionToken);
		request.SetHeader("X-Kinvey-API-Version", TTConstants.API_VERSION);
		request.Send ();
	}

	#endregion

	#region Retrieve Requests (By Item ID)

	/// <summary>
	/// The query matches item ids in itemIDs that either name this user as giver with status
	/// created, or as sender with status accepted; they are sorted by last modified time, newest
	/// first. resolve embeds the referenced objects under "_obj". TTLoginManager.User must be set,
	/// or building the URL throws here. An empty array is allowed.
	/// </summary>
	public static void RetrieveRequests(string[] itemIDs, Action<TTRequest[]> callback)
	{
		if (itemIDs == null)
		{
			Debug.LogError ("TTRequestManager: Item IDs cannot be null");
			if (callback != null)
				callback(null);
			return;
		}
		
		// JsonMapper.ToJson turns the ids into a JSON array for $in, so {"a","b"} becomes
		// ["a","b"].
		HTTPRequest request = new HTTPRequest(new System.Uri(TTConstants.API_URL + "/appdata/" + TTConstants.API_KEY + "/request?query="+
		                                                     "{\"item._id\":{\"$in\":" + JsonMapper.ToJson(itemIDs) + "},"+
		                                                     "\"$or\":[{\"giver._id\":\"" + TTLoginManager.User.ObjectID + "\","+
		                                                                 "\"status\":\"created\"},"+
		                                                              "{\"sender._id\":\"" + TTLoginManager.User.ObjectID + "\","+
		                                                                 "\"status\":\"accepted\"}]}"+
		                                                     "&sort={\"_kmd.lmt\":-1}&resolve=item,sender,giver"), HTTPMethods.Get,
		                                          delegate(HTTPRequest origin, HTTPResponse response)
		                                          {
														 if (response != null && response.StatusCode == 200)
			                                             {	
			                                                JsonData jsonReturns = JsonMapper.ToObject(response.DataAsText);
															List<TTRequest> requests = new List<TTRequest>();
															for(int i = 0;i < jsonReturns.Count;++i)
															{
																// Every request must carry quantity as a JSON int,
																// string status and params, and resolved item,
																// sender and giver. Missing keys or other types
																// throw inside the handler, and the callback then
																// never runs.
																requests.Add (new TTRequest(){ObjectID = (string)jsonReturns[i]["_id"],
																															 Quantity = (int)jsonReturns[i]["quantity"],
																															 Status = (string)jsonReturns[i]["status"],
																															 ExtraParams = (string)jsonReturns[i]["params"],
																															 Item = new TTInventory(jsonReturns[i]["item"]["_obj"].ToJson ()),
																															 Sender = new TTFriend(jsonReturns[i]["sender"]["_obj"].ToJson ()),
																															 Giver = new TTFriend(jsonReturns[i]["giver"]["_obj"].ToJson ())});
															}
															
															// Results are handed on only after cleanup. If the
															// cleanup delete fails, the caller gets null even
															// though the requests were read.
															CleanRequests(requests, delegate(TTRequest[] cleanedRequests)
            		                                        {	
																if (cleanedRequests != null)
																	Debug.Log ("TTRequestManager: " + cleanedRequests.Length + " Requests retrieved");
				                                                if (callback != null)
				                                                    callback (cleanedRequests);
															}); 
		                                                 }
														 else
														 {
															Debug.LogError ("TTRequestManager: Bad status code in retrieving leaderboard (" + (response != null ? response.StatusCode.ToString() : "no answer") + ")");
			                                                if (callback != null)
			                                                    callback(null);
														 }
		                                          });
		request.SetHeader("Authorization", "Kinvey " + TTLoginManager.SessionToken);
		request.SetHeader("X-Kinvey-API-Version", TTConstants.API_VERSION);
		request.Send ();
	}
	
	#endregion

	#region Retrieve Requests (All)

	/// <summary>
	/// No items (null or empty) gives null. The callback is invoked without a null check in both
	/// branches, so it must be non-null.
	/// </summary>
	public static void RetrieveAllRequests(Action<TTRequest[]> callback)
	{
		RetrieveAllItems (delegate(TTInventory[] items)
		{
			if (items != null && items.Length > 0)
			{
				RetrieveRequests (items.Select (x => x.ObjectID).ToArray (), delegate(TTRequest[] requests)
				{
					callback(requests);
				});
			}
			else
				callback(null);
		});
	}

	#endregion

	#region Create Request

	public static void CreateRequest(string itemId, int qty, string senderId, string giverId, Action<TTRequest> callback)
	{
		// Only a zero quantity is rejected; negative values pass. On rejection the callback gets
		// null at once.
		if (itemId == null || itemId == string.Empty ||
		    senderId == null || senderId == string.Empty ||
		    giverId == null || giverId == string.Empty ||
		    qty == 0)
		{
			Debug.LogError ("TTRequestManager: One or more parameter(s) contain error");
			if (callback != null)
				callback(null);
			return;
		}
		
		// Each reference uses the _collection/_id/_type shape, which the resolve=item,sender,giver
		// query in RetrieveRequests expands into "_obj".
		Dictionary<string, object> refItem = new Dictionary<string, object>(3);
		refItem.Add ("_collection", "inventory");
		refItem.Add ("_id", itemId);
		refItem.Add ("_type", "KinveyRef");
		
		Dictionary<string, object> refSenderId = new Dictionary<string, object>(3);
		refSenderId.Add ("_collection", "user");
		refSenderId.Add ("_id", senderId);
		refSenderId.Add ("_type", "KinveyRef");
		
		Dictionary<string, object> refGiverId = new Dictionary<string, object>(3);
		refGiverId.Add ("_collection", "user");
		refGiverId.Add ("_id", giverId);
		refGiverId.Add ("_type", "KinveyRef");
		
		Dictionary<string, object> data = new Dictionary<string, object>(6);
		data.Add ("item", refItem);
		data.Add ("sender", refSenderId);
		data.Add ("giver", refGiverId);
		data.Add ("quantity", qty);
		data.Add ("status", TTRequestStatus.CREATED);
		// params is stored as an empty string rather than left out, so that the (string) casts on
		// "params" in RetrieveRequests and below find a string.
		data.Add ("params", string.Empty);
		
		byte[] postData = System.Text.Encoding.UTF8.GetBytes(JsonMapper.ToJson (data));

		HTTPRequest request = new HTTPRequest(new System.Uri(TTConstants.API_URL + "/appdata/" + TTConstants.API_KEY + "/request"), HTTPMethods.Post,
		                                          delegate(HTTPRequest origin, HTTPResponse response)
		                                          {
														 // Both 200 and 201 count as success for a POST.
														 if (response != null && (response.StatusCode == 200 || response.StatusCode == 201))
			                                             {
			                                                JsonData jsonReturns = JsonMapper.ToObject(response.DataAsText);
															// The response's references are not resolved, so
															// Item, Sender and Giver carry only their ObjectID.
															TTRequest requestReturn = new TTRequest(){ObjectID = (string)jsonReturns["_id"],
																											Item = new TTInventory(){ObjectID = (string)jsonReturns["item"]["_id"]},
																											Sender = new TTFriend(){ObjectID = (string)jsonReturns["sender"]["_id"]},
																											Giver = new TTFriend(){ObjectID = (string)jsonReturns["giver"]["_id"]},
																											Quantity = (int)jsonReturns["quantity"],
				                                                                                            Status = (string)jsonReturns["status"],
				                                                                                            ExtraParams = (string)jsonReturns["params"]};

															Debug.Log ("TTRequestManager: Request created");
			                                                if (callback != null)
			                                                    callback(requestReturn);
		                                                 }
														 else
														 {
															Debug.LogError ("TTRequestManager: Bad status code in retrieving leaderboard (" + (response != null ? response.StatusCode.ToString() : "no answer") + ")");
			                                                if (callback != null)
			                                                    callback(null);
														 }
		                                          });
		request.SetHeader("Authorization", "Kinvey " + TTLoginManager.SessionToken);
		request.SetHeader("X-Kinvey-API-Version", TTConstants.API_VERSION);
		request.SetHeader("Content-Type", "application/json");
		request.RawData = postData;
		request.Send ();
	}

	#endregion

	#region Accept Request

	/// <summary>
	/// PUT sends the body {"status":"accepted"}, so the request then matches the sender's branch of
	/// the RetrieveRequests query.
	/// </summary>
	public static void AcceptRequest(string requestId, Action<bool> callback)
	{
		if (requestId == null || requestId == string.Empty)
		{
			Debug.LogError ("TTRequestManager: Request ID cannot be null");
			if (callback != null)
				callback(false);
			return;
		}

		Dictionary<string, object> toPost = new Dictionary<string, object>(1);
		toPost.Add ("status", TTRequestStatus.ACCEPTED);

		byte[] postData = System.Text.Encoding.UTF8.GetBytes(JsonMapper.ToJson (toPost));

		HTTPRequest request = new HTTPRequest(new System.Uri(TTConstants.API_URL + "/appdata/" + TTConstants.API_KEY + "/request/" + requestId), HTTPMethods.Put,
		                                          delegate(HTTPRequest origin, HTTPResponse response)
		                                          {
														 if (response != null && response.StatusCode == 200)
			                                             {
				                                            Debug.Log ("TTRequestManager: Request accepted successfully");
			                                                if (callback != null)
			                                                    callback(true);
		                                                 }
														 else
														 {
															Debug.LogError ("TTRequestManager: Bad status code in retrieving leaderboard (" + (response != null ? response.StatusCode.ToString() : "no answer") + ")");
			                                                if (callback != null)
			                                                    callback(false);
														 }
		                                          });
		request.SetHeader("Authorization", "Kinvey " + TTLoginManager.SessionToken);
		request.SetHeader("X-Kinvey-API-Version", TTConstants.API_VERSION);
		request.SetHeader("Content-Type", "application/json");
		request.RawData = postData;
		request.Send ();
	}

	#endregion

	#region Deny Request

	/// <summary>
	/// Sets "denied", which takes the request out of every RetrieveRequests result.
	/// </summary>
	public static void DenyRequest(string requestId, Action<bool> callback)
	{
		if (requestId == null || requestId == string.Empty)
		{
			Debug.LogError ("TTRequestManager: Request ID cannot be null");
			if (callback != null)
				callback(false);
			return;
		}

		Dictionary<string, object> toPost = new Dictionary<string, object>(1);
		toPost.Add ("status", TTRequestStatus.DENIED);

		byte[] postData = System.Text.Encoding.UTF8.GetBytes(JsonMapper.ToJson (toPost));

		HTTPRequest request = new HTTPRequest(new System.Uri(TTConstants.API_URL + "/appdata/" + TTConstants.API_KEY + "/request/" + requestId), HTTPMethods.Put,
		                                          delegate(HTTPRequest origin, HTTPResponse response)
		                                          {
														 if (response != null && response.StatusCode == 200)
			                                             {
				                                            Debug.Log ("TTRequestManager: Request denied successfully");
			                                                if (callback != null)
			                                                    callback(true);
		                                                 }
														 else
														 {
															Debug.LogError ("TTRequestManager: Bad status code in retrieving leaderboard (" + (response != null ? response.StatusCode.ToString() : "no answer") + ")");
			                                                if (callback != null)
			                                                    callback(false);
														 }
		                                          });
		request.SetHeader("Authorization", "Kinvey " + TTLoginManager.SessionToken);
		request.SetHeader("X-Kinvey-API-Version", TTConstants.API_VERSION);
		request.SetHeader("Content-Type", "application/json");
		request.RawData = postData;
		request.Send ();
	}

	#endregion

	#region Redeem Request

	/// <summary>
	/// Sets "viewed"; after this the request no longer matches RetrieveRequests, so an item is
	/// handed on only once.
	/// </summary>
	public static void RedeemRequest(string requestId, Action<bool> callback)
	{
		if (requestId == null || requestId == string.Empty)
		{
			Debug.LogError ("TTRequestManager: Request ID cannot be null");
			if (callback != null)
				callback(false);
			return;
		}

		Dictionary<string, object> toPost = new Dictionary<string, object>(1);
		toPost.Add ("status", TTRequestStatus.VIEWED);

		byte[] postData = System.Text.Encoding.UTF8.GetBytes(JsonMapper.ToJson (toPost));

		HTTPRequest request = new HTTPRequest(new System.Uri(TTConstants.API_URL + "/appdata/" + TTConstants.API_KEY + "/request/" + requestId), HTTPMethods.Put,
		                                          delegate(HTTPRequest origin, HTTPResponse response)
		                                          {
														 if (response != null && response.StatusCode == 200)
			                                             {
				                                            Debug.Log ("TTRequestManager: Request redeemed successfully");
			                                                if (callback != null)
			                                                    callback(true);
		                                                 }
														 else
														 {
															Debug.LogError ("TTRequestManager: Bad status code in retrieving leaderboard (" + (response != null ? response.StatusCode.ToString() : "no answer") + ")");
			                                                if (callback != null)
			                                                    callback(false);
														 }
		                                          });
		request.SetHeader("Authorization", "Kinvey " + TTLoginManager.SessionToken);
		request.SetHeader("X-Kinvey-API-Version", TTConstants.API_VERSION);
		request.SetHeader("Content-Type", "application/json");
		request.RawData = postData;
		request.Send ();
	}
	
	#endregion

	#region Utility Functions

	/// <summary>
	/// Runs two passes. The first marks requests whose sender is also the giver. The second marks
	/// one request of each pair that shares item, sender and giver, with status not compared. In
	/// both passes the marked ids are removed locally and then deleted on the server in one query.
	/// </summary>
	private static void CleanRequests(List<TTRequest> requests, Action<TTRequest[]> callback)
	{
		List<string> toBeDeleted = new List<string>();
		for(int i = 0;i < requests.Count;++i)
		{
			if (requests[i].Sender.ObjectID == requests[i].Giver.ObjectID)
				toBeDeleted.Add (requests[i].ObjectID);
		}
		// This removes self-addressed requests before the pair loop; their ids stay in toBeDeleted
		// for the server delete.
		requests.RemoveAll(request => toBeDeleted.Contains (request.ObjectID));
		
		for(int i = 0;i < requests.Count;++i)
		{
			for(int j = 0;j < requests.Count;++j)
			{
				// A pair is marked only while both requests are unmarked, so each group keeps its
				// last entry. For duplicates A, B, C in that order, i=0,j=1 marks A, i=1,j=2 marks
				// B, and C survives. With RetrieveRequests' newest-first sort, the oldest request
				// is the one kept.
				if (requests[i].ObjectID != requests[j].ObjectID &&
				    !toBeDeleted.Contains (requests[i].ObjectID) &&
				    !toBeDeleted.Contains (requests[j].ObjectID) &&
				    requests[i].Item.ObjectID == requests[j].Item.ObjectID &&
				    requests[i].Sender.ObjectID == requests[j].Sender.ObjectID &&
				    requests[i].Giver.ObjectID == requests[j].Giver.ObjectID)
					toBeDeleted.Add (requests[i].ObjectID);
			}
		}
		requests.RemoveAll(request => toBeDeleted.Contains (request.ObjectID));
		
		// The pruned list is reported only if the DELETE returns 200; otherwise the callback gets
		// null. With nothing marked, the callback runs straight away with the list as it is.
		if (toBeDeleted.Count > 0)
		{
			HTTPRequest request = new HTTPRequest(new System.Uri(TTConstants.API_URL + "/appdata/" + TTConstants.API_KEY + "/request?query=" +
			                                                     "{\"_id\":{\"$in\":" + JsonMapper.ToJson(toBeDeleted) + "}}"), HTTPMethods.Delete,
			                                      delegate(HTTPRequest origin, HTTPResponse response)
			                                      {
														if (response != null && response.StatusCode == 200)
														{
															Debug.Log ("TTRequestManager: Requests cleaned");
			                                                if (callback != null)
			                                                    callback(requests.ToArray());
														}
														else
														{
															Debug.LogError("TTRequestManager: Wrong code when cleaning requests");
			                                                if (callback != null)
			                                                    callback(null);
														}
		                                          });
			request.SetHeader("Authorization", "Kinvey " + TTLoginManager.SessionToken);
			request.SetHeader("X-Kinvey-API-Version", TTConstants.API_VERSION);
			request.Send ();
		}
		else
		{
			if (callback != null)
			    callback(requests.ToArray());
		}
	}

	#endregion
}
