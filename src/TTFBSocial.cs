using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BestHTTP;
using LitJson;

/// <summary>
/// 	Facebook implementation of the social component
/// </summary>
public static class TTFBSocial
{
	#region Implementation of ITTSocialComponent

	/// <summary>
	/// These statics hold one pending share and one pending invite at a time. A new call replaces
	/// the stored callback, and results come back through the Facebook events wired in the static
	/// constructor.
	/// </summary>
	private static Action<bool> shareCallback = null;
	private static Action<bool> inviteCallback = null;
	private static bool multipleInvite = false;
	private static string tempInviteMessage = string.Empty;

	/// <summary>
	/// 	Retrieves Facebook IDs that a user has.
	/// </summary>
	/// <param name="callback">
	/// 	A callback that will be executed whether or not the process succeded.
	/// </param>
	/// <param name="includeSelf">
	/// 	Whether or not to include this user's Facebook ID in the list.
	/// </param>
	public static void RetrieveFacebookIDs (Action<string[]> callback, bool includeSelf = false, bool filterInstall = true)
	{
		// only works if user has logged in to Facebook
		if (TTLoginManager.loginSessions [TTLoginType.Facebook].IsLoggedIn) {
			// With filterInstall, only friends who have installed the app are queried. Otherwise
			// all friends are.
			List<FacebookUserInfo> fbFriends = FacebookSNS.Instance ().QueryFriends (filterInstall ? "installed = 1" : string.Empty);
			
			// No friends, or a failed query, reports null rather than an empty array.
			if (fbFriends == null || fbFriends.Count <= 0) {
				Debug.LogError ("TTFBSocial: No friends retrieved");
				
				if (callback != null) {
					callback (null);
				}

				return;
			}
			
			List<string> fbIDs = new List<string> ();

			foreach (FacebookUserInfo friend in fbFriends) {
				fbIDs.Add (friend.id);
			}
			
			// include this user's ID in the array
			if (includeSelf) {
				// Appended last, after the friends' IDs.
				fbIDs.Add (TTLoginManager.User.GetSocialNetworkData (TTLoginType.Facebook).UserID);
			}

			if (callback != null) {
				callback (fbIDs.ToArray ());
			}
			
		} else {
			Debug.LogWarning ("TTFBSocial: User not logged in to Facebook");

			if (callback != null) {
				callback (null);
			}
		}
	}
	
	/// <summary>
	/// 	Retrieves array of <see cref="TTFriend" /> objects based on a
	/// 	given array of Facebook IDs. The result will be gained by submitting a JSON query,
	/// 	which is built based on the provided parameters. The query will be a <code>$in</code>
	/// 	query type.
	/// </summary>
	/// <param name="facebookIDs">Listo of Facebook IDs to retrive friend objects.</param>
	/// <param name="callback">Callback executed whether or not the process succeeded.</param>
	public static void RetrieveUsers (string[] facebookIDs, Action<TTFriend[]> callback)
	{
		// Null input reports null at once and sends no request. An empty array is still sent.
		if (facebookIDs == null) {
			Debug.LogError ("TTFBSocial: Facebook ID array must be initialized first");
			
			if (callback != null) {
				callback (null);
			}

			return;
		}

		// At most 500 IDs go into the query. A longer list is shuffled by random Guids and cut to
		// 500, so 800 IDs yield a different random 500 on each call. The IDs are sent as a JSON
		// array under friendIds.
		HTTPRequest request = new HTTPRequest (new Uri ("https://baas.kinvey.com/user/YOUR_KINVEY_APP_ID/" + TTLoginManager.User.ObjectID + "?query={\"friendIds\":" + JsonMapper.ToJson ((facebookIDs.Length > 499 ? facebookIDs.OrderBy (x => Guid.NewGuid ()).Take (500).ToArray () : facebookIDs)) + "}"), HTTPMethods.Get, (origin, response) => {
			if (response != null && response.StatusCode == 200) {
				List<TTFriend> friends = new List<TTFriend> ();

				// The body is expected to be a JSON array of user documents, each parsed by the
				// TTFriend JSON constructor.
				JsonData data = JsonMapper.ToObject (response.DataAsText);
				
				for (int i = 0; i < data.Count; i++) {
					friends.Add (new TTFriend (JsonMapper.ToJson (data [i])));
				}

				Debug.Log ("TTFBSocial: User IDs retrieved");
				
				if (callback != null) {
					callback (friends.ToArray ());
				}

			} else if (response != null && response.StatusCode == 204) {
				// 204 means none of the IDs matched a user. It is reported as null, like an error.
				Debug.LogWarning ("TTFBSocial: No user associated with such Facebook IDs");

				if (callback != null) {
					callback (null);
				}

			} else {
				Debug.LogError ("TTFBSocial: Bad status code in retrieving user IDs (" + (response != null ? response.StatusCode.ToString () : "no answer") + ")");

				if (callback != null) {
					callback (null);
				}
			}
		});

		// The query runs with the logged-in user's session token.
		request.SetHeader ("Authorization", "Kinvey " + TTLoginManager.SessionToken);
		request.SetHeader ("X-Kinvey-API-Version", "3");
		request.Send ();
	}
	
	/// <summary>
	/// 	Post a message to one particular friend's timeline. Data is serialized
	/// 	to a Facebook feed dialog.
	/// </summary>
	/// <param name="facebookID">Facebook ID of the targeted friend.</param>
	/// <param name="title">
	/// 	The title of the posted feed, which is normally a shorthand of
	/// 	what the message is going to be. It will be shown as bold heading
	/// 	text.
	/// </param>
	/// <param name="link">
	/// 	The URL to be posted where the user will be directed to when 
	/// 	clicking the media within the feed.
	/// </param>
	/// <param name="photoURL">
	/// 	An image that will be posted along with the feed.
	/// </param>
	/// <param name="message">Message that the friend will see.</param>
	/// <param name="callback">Callback executed whether or not the process succeeded.</param>
	public static void Share (string facebookID, string title, string link, string photoURL, string message, Action<bool> callback)
	{
		if (TTLoginManager.loginSessions [TTLoginType.Facebook].IsLoggedIn) {
			// Stored until the feed dialog reports success or failure through the handlers below.
			shareCallback = callback;

			FacebookSNS.Instance ().PostStoryWithFeedDialog (facebookID, title, string.Empty, message, link, photoURL, string.Empty);

		} else {
			Debug.LogWarning ("TTFBSocial: User not logged in to Facebook");

			if (callback != null) {
				callback (false);
			}

			shareCallback = null;
		}
	}

	static void HandleOnStoryPostedWithFeedDialog (string postId)
	{
		Debug.Log ("TTFBSocial: Message sent #" + postId);

		if (shareCallback != null) {
			shareCallback (true);
		}

		// Cleared after every result, so a later event cannot fire the same callback again.
		shareCallback = null;
	}

	static void HandleOnFailedToPostStoryWithFeedDialog (string err)
	{
		Debug.LogError ("TTFBSocial:  Error in sending feed " + err);

		if (shareCallback != null) {
			shareCallback (false);
		}

		shareCallback = null;
	}
	
	/// <summary>
	/// 	Sends a Facebook "app request" to a particular friend. App request
	/// 	is a kind of private feed sent directly to a particular friend,
	/// 	mainly to invite them by providing a link to a mobile app they can
	/// 	use to download.
	/// </summary>
	/// <remarks>
	/// 	Facebook app request will only be sent to the specified 
	/// 	<paramref name="facebookID">facebookID</paramref> if they
	/// 	are already playing your game and granted offline permission.
	/// 	Otherwise, a listing page will be shown where they can pick
	/// 	one of their friends to send a request.
	/// </remarks>
	/// <param name="facebookID">Facebook ID of the targeted friend.</param>
	/// <param name="message">Message that the friend will see.</param>
	/// <param name="callback">Callback executed whether or not the process succeeded.</param>
	public static void Invite (string facebookID, string message, Action<bool> callback)
	{
		if (TTLoginManager.loginSessions [TTLoginType.Facebook].IsLoggedIn) {
			inviteCallback = callback;
			// False marks a direct invite, so a friend picker dismissal during it reports failure.
			multipleInvite = false;

			FacebookSNS.Instance ().SendAppRequest (new string[] { facebookID }.ToList (), "Pegacorn", message, null, false);

		} else {
			Debug.LogWarning ("TTFBSocial: User not logged in to Facebook");

			if (callback != null) {
				callback (false);
			}

			// Clears any pending invite state along with the failed attempt.
			ResetInviteTemps ();
		}
	}

	static void HandleOnAppRequestSent ()
	{
		Debug.Log ("TTFBSocial: App request sent");

		if (inviteCallback != null) {
			inviteCallback (true);
		}

		ResetInviteTemps ();
	}

	static void HandleOnFailedToSendAppRequest (string err)
	{
		Debug.Log ("TTFBSocial: Invite friend error " + err);

		if (inviteCallback != null) {
			inviteCallback (false);
		}

		ResetInviteTemps ();
	}
	
	/// <summary>
	/// 	Opens a Facebook friend picker dialog, allowing the
	/// 	user to send an "app request" to multiple friends at
	/// 	once.
	/// 	
	/// 	<remarks>
	/// 		On iOS, FentaZa Framework uses native Facebook SDK to accomplish this.
	/// 		On Android, FentaZa Framework uses a native layout to mimic the Facebook default
	/// 		friend picker. Both will default to Facebook default layout when not possible to
	/// 		load the native functions. 
	/// 	</remarks>
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="callback">Callback.</param>
	public static void Invite (string message, Action<bool> callback)
	{
		if (TTLoginManager.loginSessions [TTLoginType.Facebook].IsLoggedIn) {
			inviteCallback = callback;
			multipleInvite = true;
			// The message is kept until the picker closes, because the request is sent only then.
			tempInviteMessage = message;
			FacebookSNS.Instance ().ShowFriendPicker (true);

		} else {
			Debug.LogWarning ("TTFBSocial: User not logged in to Facebook");

			if (callback != null) {
				callback (false);
			}

			ResetInviteTemps ();
		}
	}

	static void HandleOnFriendPickerDismissed (List<string> selectedFriends)
	{
		if (multipleInvite) {
			// With friends chosen, the callback stays pending until the app-request events answer.
			// An empty or cancelled pick reports failure at once.
			if (selectedFriends != null && selectedFriends.Count > 0) {
				FacebookSNS.Instance ().SendAppRequest (selectedFriends, "Pegacorn", tempInviteMessage, null, false);
				
			} else {
				if (inviteCallback != null) {
					inviteCallback (false);
				}

				ResetInviteTemps ();
			}
		} else {
			// A picker closing outside the multi-invite flow reports failure to any pending direct
			// invite.
			if (inviteCallback != null) {
				inviteCallback (false);
			}

			ResetInviteTemps ();
		}
	}

	static void ResetInviteTemps ()
	{
		tempInviteMessage = string.Empty;
		multipleInvite = false;
		inviteCallback = null;
	}

	#endregion

	/// <summary>
	/// Runs once before first use of the class, so the handlers are attached before any Share or
	/// Invite call.
	/// </summary>
	static TTFBSocial ()
	{
		FacebookSNSAgent.OnStoryPostedWithFeedDialog += HandleOnStoryPostedWithFeedDialog;
		FacebookSNSAgent.OnFailedToPostStoryWithFeedDialog += HandleOnFailedToPostStoryWithFeedDialog;
		FacebookSNSAgent.OnAppRequestSent += HandleOnAppRequestSent;
		FacebookSNSAgent.OnFailedToSendAppRequest += HandleOnFailedToSendAppRequest;
		FacebookSNSAgent.OnFriendPickerDismissed += HandleOnFriendPickerDismissed;
	}
}
