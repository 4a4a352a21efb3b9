using System;
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;
using LitJson;

/// <summary>
/// The view behind TTManager's Show calls. TTManager stores the done callback first; each Show call
/// does its work through the login, social and request managers, then calls that callback.
/// uiShown stays true from a Show call until its callback.
/// </summary>
public class TTUIManager : MonoBehaviour
{
	static TTUIManager _instance;
	public static TTUIManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public bool uiShown;

	public Action LoginExit;
	public Action LeaderboardExit;
	public Action RequestExit;
	public Action CheckNotificationExit;
	public Action RequestNotificationExit;
	public Action SubmitScoreFinished;
	public Action SubmitMatchScoreFinished;

	void Awake()
	{
		_instance = this;
	}

	void Close(Action doneCallback)
	{
		uiShown = false;
		if (doneCallback != null)
			doneCallback();
	}

	public void ShowLogin()
	{
		uiShown = true;
		TTLoginManager.Login(TTLoginType.Facebook, delegate(bool success)
		{
			Debug.Log("TTUIManager: Login " + (success ? "succeeded" : "failed"));
			Close(LoginExit);
		});
	}

	/// <summary>
	/// Lists the leaderboard's scores, highest first, as ShowSubmitScore stores them. The leaderboard
	/// screen stays up until the game leaves the LeaderBoard state (its Back or Escape).
	/// </summary>
	public void ShowLeaderboard(string leaderboardId, int startingPage)
	{
		uiShown = true;
		EventsManager.onChangeGameStateEvent += LeaveLeaderboard;
		EventsManager.ChangeGameState(GameController.GameState.LeaderBoard);
		Send("/score?query={\"leaderboard._id\":\"" + leaderboardId + "\"}&sort={\"score\":-1}&resolve=user", HTTPMethods.Get, null, delegate(HTTPResponse response)
		{
			if (response == null || response.StatusCode != 200)
				return;
			JsonData scores = JsonMapper.ToObject(response.DataAsText);
			TTLeaderboard leaderboard = new TTLeaderboard() { ObjectID = leaderboardId };
			for (int i = 0; i < scores.Count; ++i)
				Debug.Log("TTUIManager: " + new TTScore() { Leaderboard = leaderboard, User = new TTFriend(scores[i]["user"]["_obj"].ToJson()), Score = (int)scores[i]["score"] });
		});
	}

	void LeaveLeaderboard(GameController.GameState state)
	{
		if (state == GameController.GameState.LeaderBoard)
			return;
		EventsManager.onChangeGameStateEvent -= LeaveLeaderboard;
		Close(LeaderboardExit);
	}

	/// <summary>
	/// Asks every friend who plays the game for quantity of the item.
	/// </summary>
	public void ShowRequest(string itemId, int quantity)
	{
		uiShown = true;
		TTFBSocial.RetrieveFacebookIDs(delegate(string[] facebookIDs)
		{
			TTFBSocial.RetrieveUsers(facebookIDs, delegate(TTFriend[] friends)
			{
				if (friends == null || friends.Length == 0) {
					Close(RequestExit);
					return;
				}
				int pending = friends.Length;
				foreach (TTFriend friend in friends) {
					TTRequestManager.CreateRequest(itemId, quantity, TTLoginManager.User.ObjectID, friend.ObjectID, delegate(TTRequest request)
					{
						Debug.Log("TTUIManager: Asked " + friend.UserName + ": " + request);
						if (--pending == 0)
							Close(RequestExit);
					});
				}
			});
		});
	}

	public void ShowNotifications(int startingPage)
	{
		uiShown = true;
		TTRequestManager.RetrieveAllRequests(delegate(TTRequest[] requests)
		{
			if (requests != null) {
				foreach (TTRequest request in requests)
					Debug.Log("TTUIManager: " + request);
			}
			Close(CheckNotificationExit);
		});
	}

	/// <summary>
	/// Redeems the accepted requests this player sent for the item and hands each item on.
	/// </summary>
	public void ShowRequestNotifications(string itemId, int quantity, int startingPage)
	{
		uiShown = true;
		TTRequestManager.RetrieveRequests(new string[] { itemId }, delegate(TTRequest[] requests)
		{
			TTRequest[] accepted = requests == null ? new TTRequest[0] : Array.FindAll(requests, request => request.Status == TTRequestStatus.ACCEPTED);
			if (accepted.Length == 0) {
				Close(RequestNotificationExit);
				return;
			}
			int pending = accepted.Length;
			foreach (TTRequest request in accepted) {
				TTRequestManager.RedeemRequest(request.ObjectID, delegate(bool redeemed)
				{
					if (redeemed)
						TTManager.ReceiveItem(request.Item, request.Quantity);
					if (--pending == 0)
						Close(RequestNotificationExit);
				});
			}
		});
	}

	/// <summary>
	/// Stores the player's score on the leaderboard, in the shape of TTScore.
	/// </summary>
	public void ShowSubmitScore(string leaderboardId, int score)
	{
		uiShown = true;
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("leaderboard", Reference("leaderboard", leaderboardId));
		data.Add("user", Reference("user", TTLoginManager.User.ObjectID));
		data.Add("score", score);
		Send("/score", HTTPMethods.Post, data, delegate(HTTPResponse response)
		{
			Close(SubmitScoreFinished);
		});
	}

	/// <summary>
	/// Stores the score on the player's side of the match, in the shape of TTMatch.
	/// </summary>
	public void ShowSubmitMatchScore(string matchId, int score)
	{
		uiShown = true;
		Send("/match/" + matchId, HTTPMethods.Get, null, delegate(HTTPResponse response)
		{
			if (response == null || response.StatusCode != 200) {
				Close(SubmitMatchScoreFinished);
				return;
			}
			JsonData match = JsonMapper.ToObject(response.DataAsText);
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add((string)match["attacker"]["_id"] == TTLoginManager.User.ObjectID ? "attackerScore" : "defenderScore", score);
			Send("/match/" + matchId, HTTPMethods.Put, data, delegate(HTTPResponse updated)
			{
				Close(SubmitMatchScoreFinished);
			});
		});
	}

	static Dictionary<string, object> Reference(string collection, string id)
	{
		Dictionary<string, object> reference = new Dictionary<string, object>(3);
		reference.Add("_collection", collection);
		reference.Add("_id", id);
		reference.Add("_type", "KinveyRef");
		return reference;
	}

	static void Send(string path, HTTPMethods method, Dictionary<string, object> data, Action<HTTPResponse> callback)
	{
		HTTPRequest request = new HTTPRequest(new System.Uri(TTConstants.API_URL + "/appdata/" + TTConstants.API_KEY + path), method,
			delegate(HTTPRequest origin, HTTPResponse response)
			{
				Debug.Log("TTUIManager: " + method + " " + path + " " + (response != null ? response.StatusCode.ToString() : "no answer"));
				callback(response);
			});
		request.SetHeader("Authorization", "Kinvey " + TTLoginManager.SessionToken);
		request.SetHeader("X-Kinvey-API-Version", TTConstants.API_VERSION);
		if (data != null) {
			request.SetHeader("Content-Type", "application/json");
			request.RawData = System.Text.Encoding.UTF8.GetBytes(JsonMapper.ToJson(data));
		}
		request.Send();
	}
}
