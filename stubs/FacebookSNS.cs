// Stand-in for the Facebook SNS plug-in (FacebookSNS, FacebookSNSAgent, FacebookUserInfo).
// A local sign-in: the user comes from the FB_USER environment variable ("1001:Ana",
// id:name) and the friends from FB_FRIENDS ("1002:Bo,1003:Cy"), read when the
// instance is made. All friends count as having the app installed. Results come
// back synchronously through FacebookSNSAgent's events, except DetectSSOLoginStatus,
// which reports the signed-in FB_USER on the next frame. The session lasts for
// the process (or until Logout / FacebookSNS.Reset).
using System;
using System.Collections.Generic;
using UnityEngine;

public class FacebookUserInfo
{
	public string id;
	public string name;
	public string firstName;
	public string email;
	public string gender;
	public string birthday;
	public string locale;
	public string country;
	public string profilePicture;
}

public class FacebookSNSAgent
{
	public static event Action OnUserLoggedIn;
	public static event Action<FacebookUserInfo> OnUserInfoArrived;
	public static event Action<string> OnUserFailedToLogIn;
	public static event Action<string> OnStoryPostedWithFeedDialog;
	public static event Action<string> OnFailedToPostStoryWithFeedDialog;
	public static event Action OnAppRequestSent;
	public static event Action<string> OnFailedToSendAppRequest;
	public static event Action<List<string>> OnFriendPickerDismissed;

	internal static void RaiseUserLoggedIn ()
	{
		if (OnUserLoggedIn != null) OnUserLoggedIn ();
	}

	internal static void RaiseUserInfoArrived (FacebookUserInfo info)
	{
		if (OnUserInfoArrived != null) OnUserInfoArrived (info);
	}

	internal static void RaiseUserFailedToLogIn (string error)
	{
		if (OnUserFailedToLogIn != null) OnUserFailedToLogIn (error);
	}

	internal static void RaiseStoryPostedWithFeedDialog (string postId)
	{
		if (OnStoryPostedWithFeedDialog != null) OnStoryPostedWithFeedDialog (postId);
	}

	internal static void RaiseFailedToPostStoryWithFeedDialog (string error)
	{
		if (OnFailedToPostStoryWithFeedDialog != null) OnFailedToPostStoryWithFeedDialog (error);
	}

	internal static void RaiseAppRequestSent ()
	{
		if (OnAppRequestSent != null) OnAppRequestSent ();
	}

	internal static void RaiseFailedToSendAppRequest (string error)
	{
		if (OnFailedToSendAppRequest != null) OnFailedToSendAppRequest (error);
	}

	internal static void RaiseFriendPickerDismissed (List<string> selected)
	{
		if (OnFriendPickerDismissed != null) OnFriendPickerDismissed (selected);
	}
}

public class FacebookSNS
{
	static FacebookSNS instance;

	// id and name of the local user (null when FB_USER is unset) and of the friends.
	readonly string[] user;
	readonly List<string[]> friends;
	bool loggedIn;
	string accessToken;
	int tokenCount;
	int postCount;

	public static FacebookSNS Instance ()
	{
		if (instance == null) {
			instance = new FacebookSNS ();
		}
		return instance;
	}

	// Host/test hook: drops the instance and its session; the next Instance()
	// reads FB_USER and FB_FRIENDS again.
	public static void Reset ()
	{
		instance = null;
	}

	FacebookSNS ()
	{
		user = ParsePerson (Environment.GetEnvironmentVariable ("FB_USER"));
		friends = new List<string[]> ();
		string list = Environment.GetEnvironmentVariable ("FB_FRIENDS");
		if (!string.IsNullOrEmpty (list)) {
			foreach (string entry in list.Split (',')) {
				string[] friend = ParsePerson (entry);
				if (friend != null) {
					friends.Add (friend);
				}
			}
		}
	}

	public void Login ()
	{
		if (user == null) {
			Debug.Log ("FacebookSNS Login: FB_USER is unset");
			FacebookSNSAgent.RaiseUserFailedToLogIn ("no user");
			return;
		}
		loggedIn = true;
		tokenCount++;
		accessToken = "fbtoken-" + user [0] + "-" + tokenCount;
		Debug.Log ("FacebookSNS Login " + user [0] + " " + user [1]);
		FacebookSNSAgent.RaiseUserLoggedIn ();
		FacebookSNSAgent.RaiseUserInfoArrived (Info (user));
	}

	public void Logout ()
	{
		Debug.Log ("FacebookSNS Logout");
		loggedIn = false;
		accessToken = null;
	}

	public string GetUserAccessToken ()
	{
		return loggedIn ? accessToken : string.Empty;
	}

	// The device's signed-in user (FB_USER) has an open session. As the plug-in does, the
	// answer comes later, on the next frame, through the login and profile events.
	public void DetectSSOLoginStatus ()
	{
		if (user == null) {
			Debug.Log ("FacebookSNS DetectSSOLoginStatus: no open session");
			return;
		}
		Engine.OnFrame += ReportSSOLogin;
	}

	void ReportSSOLogin ()
	{
		Engine.OnFrame -= ReportSSOLogin;
		Debug.Log ("FacebookSNS DetectSSOLoginStatus: session open for " + user [0]);
		Login ();
	}

	// selection: "" for every friend, "installed = 1" for friends who have the app
	// (all of them here). With no session it fails with null.
	public List<FacebookUserInfo> QueryFriends (string selection)
	{
		if (!loggedIn) {
			Debug.LogWarning ("FacebookSNS QueryFriends: not logged in");
			return null;
		}
		List<FacebookUserInfo> result = new List<FacebookUserInfo> ();
		foreach (string[] friend in friends) {
			result.Add (Info (friend));
		}
		return result;
	}

	public void PostStoryWithFeedDialog (string friendId, string name, string caption, string description, string link, string pictureURL, string sourceURL)
	{
		if (!loggedIn) {
			FacebookSNSAgent.RaiseFailedToPostStoryWithFeedDialog ("not logged in");
			return;
		}
		postCount++;
		Debug.Log ("FacebookSNS PostStoryWithFeedDialog to " + friendId + ": " + name + " / " + description + " " + link);
		FacebookSNSAgent.RaiseStoryPostedWithFeedDialog ("post-" + postCount);
	}

	public void SendAppRequest (List<string> recipientIds, string title, string message, Dictionary<string, string> data, bool frictionless)
	{
		if (!loggedIn) {
			FacebookSNSAgent.RaiseFailedToSendAppRequest ("not logged in");
			return;
		}
		if (recipientIds.Count == 0) {
			FacebookSNSAgent.RaiseFailedToSendAppRequest ("no recipients");
			return;
		}
		foreach (string id in recipientIds) {
			if (FindFriend (id) == null) {
				FacebookSNSAgent.RaiseFailedToSendAppRequest ("unknown recipient " + id);
				return;
			}
		}
		Debug.Log ("FacebookSNS SendAppRequest to " + string.Join (",", recipientIds) + ": " + title + " / " + message);
		FacebookSNSAgent.RaiseAppRequestSent ();
	}

	// Picks every friend (the game always asks for several); with no session the
	// picker closes with nothing chosen.
	public void ShowFriendPicker (bool multiSelect)
	{
		List<string> selected = new List<string> ();
		if (loggedIn) {
			foreach (string[] friend in friends) {
				selected.Add (friend [0]);
			}
		}
		Debug.Log ("FacebookSNS ShowFriendPicker picked " + selected.Count + (loggedIn ? string.Empty : " (not logged in)"));
		FacebookSNSAgent.RaiseFriendPickerDismissed (selected);
	}

	string[] FindFriend (string id)
	{
		return friends.Find (friend => friend [0] == id);
	}

	// "1001:Ana" -> { "1001", "Ana" }; a bare id is its own name; blank -> null.
	static string[] ParsePerson (string text)
	{
		if (string.IsNullOrWhiteSpace (text)) {
			return null;
		}
		string[] parts = text.Trim ().Split (new char[] { ':' }, 2);
		string id = parts [0].Trim ();
		string name = parts.Length > 1 && parts [1].Trim () != string.Empty ? parts [1].Trim () : id;
		return id == string.Empty ? null : new string[] { id, name };
	}

	static FacebookUserInfo Info (string[] person)
	{
		FacebookUserInfo info = new FacebookUserInfo ();
		info.id = person [0];
		info.name = person [1];
		info.firstName = person [1].Split (' ') [0];
		info.email = person [0] + "@example.invalid";
		info.gender = string.Empty;
		info.birthday = "01/01/1990";
		info.locale = "en_US";
		info.country = "US";
		info.profilePicture = "http://example.invalid/" + person [0] + "/picture.png";
		return info;
	}
}
