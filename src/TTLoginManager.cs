/*
 * Keeps the signed-in user and session token, saved under the PlayerPrefs keys "TTUserData" and
 * "TTSessionToken". InitLogin builds the social login modules, and when the Facebook module raises
 * LoginReady, LoadUser restores the saved user, but only if its social IDs agree with the live
 * sessions. Login and Logout pass the work to a module and store the caller's callback. The
 * module's finished events come back through HandleLogin and HandleLogout, which update User,
 * SessionToken and the saved keys and then call that callback. Request code reads SessionToken for
 * its Authorization header.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using BestHTTP;

public static class TTLoginManager
{
	public static TTUser User { get; private set; }
	public static string SessionToken { get; private set; }

	/// <summary>
	/// Filled by SetupLoginModules; until InitLogin runs it is null, and indexing it throws.
	/// </summary>
	public static Dictionary<TTLoginType, ITTSocialLogin> loginSessions;

	/// <summary>
	/// True only with a user, a non-empty token and at least one social identity. Reading it has
	/// side effects: with a user and token but no identities it clears both and deletes the saved
	/// keys; with no user or token it clears them in memory only.
	/// </summary>
	public static bool HasSavedLogin 
	{
		get
		{
			if (User != null && 
			    SessionToken != null && SessionToken != string.Empty)
			{
				if (User.SocialIdentities.Count > 0)
				{
					Debug.Log ("TTLoginManager: User login detected");
					return true;
				}
				Debug.Log ("TTLoginManager: No social network detected");
				User = null;
				SessionToken = string.Empty;
				PlayerPrefs.DeleteKey ("TTUserData");
				PlayerPrefs.DeleteKey ("TTSessionToken");
				return false;
			}
			Debug.Log ("TTLoginManager: No user data found");
			User = null;
			SessionToken = string.Empty;
			return false;
		}
	}

	#region Initializer

	public static void InitLogin()
	{
		SetupLoginModules(() => 
		{
			LoadUser();
		});
	}

	#endregion

	#region Login

	public static void Login(TTLoginType loginType, Action<bool> callback = null)
	{
		try
		{
			// A null callback leaves any loginCallback stored by an earlier call in place, so
			// HandleLogin reports to that one.
			if (callback != null)
				loginCallback = callback;
			// A type with no module throws KeyNotFoundException, which is reported below as false;
			// a real result arrives later through HandleLogin.
			loginSessions[loginType].Login();
		}
		catch (Exception ex)
		{
			Debug.LogError("TTLoginManager: " + ex.Message);
			if (callback != null)
				callback(false);
		}
	}

	public static void Logout(TTLoginType loginType, Action<bool> callback = null)
	{
		try
		{
			if (callback != null)
				logoutCallback = callback;
			loginSessions[loginType].Logout();
		}
		catch (Exception ex)
		{
			Debug.LogError ("TTLoginManager: " + ex.Message);
			if (callback != null)
				callback (false);
		}
	}

	#endregion

	#region Handlers

	private static Action<bool> loginCallback;
	/// <summary>
	/// Runs on the module's LoginFinished event. The user is saved as JSON so that LoadUser can
	/// rebuild it with JsonMapper.ToObject.
	/// </summary>
	private static void HandleLogin(TTUser loggedInUser, string token)
	{
		if (loggedInUser != null && token != string.Empty)
		{
			User = loggedInUser;
			SessionToken = token;

			PlayerPrefs.SetString ("TTUserData", JsonMapper.ToJson(loggedInUser));
			PlayerPrefs.SetString ("TTSessionToken", token);

			if (loginCallback != null)
				loginCallback (true);
		}
		else 
		{
			if (loginCallback != null)
				loginCallback(false);
		}
	}

	private static Action<bool> logoutCallback;
	private static void HandleLogout(bool result)
	{
		if (result)
		{
			User = null;
			SessionToken = string.Empty;

			PlayerPrefs.DeleteKey ("TTUserData");
			PlayerPrefs.DeleteKey ("TTSessionToken");

			if (logoutCallback != null)
				logoutCallback (true);
		}
		else 
		{
			if (logoutCallback != null)
				logoutCallback(false);
		}
	}

	#endregion

	#region Core Functions

	private static void SetupLoginModules(Action callback = null)
	{
		loginSessions = new Dictionary<TTLoginType, ITTSocialLogin>();
		loginSessions.Add(TTLoginType.Facebook, new TTFBLogin());
		// The handlers are attached only when a callback is given; without one, the finished
		// events never reach HandleLogin or HandleLogout.
		if (callback != null)
		{
			loginSessions[TTLoginType.Facebook].LoginReady += callback;
			loginSessions[TTLoginType.Facebook].LoginFinished += HandleLogin;
			loginSessions[TTLoginType.Facebook].LogoutFinished += HandleLogout;
		}
	}

	#endregion


	private static void LoadUser()
	{
		try
		{
			if (PlayerPrefs.HasKey ("TTUserData") && PlayerPrefs.HasKey ("TTSessionToken")) {
				TTUser user = JsonMapper.ToObject<TTUser> (PlayerPrefs.GetString ("TTUserData"));
				bool isSaveCorrect = true;

				// Saved identity keys are compared with TTLoginType.ToString(), so identities of
				// types with no session go unchecked. A single mismatch rejects the save, but the
				// keys stay in PlayerPrefs.
				foreach (var socialMedia in user.SocialIdentities) {
					foreach (var loginSession in loginSessions) {
						// If the saved data contains an enabled login session,
						// check that its user ID matches the session's
						if (socialMedia.Key.Equals (loginSession.Key.ToString ())) {
							if (!socialMedia.Value.UserID.Equals (loginSession.Value.UserID)) {
								isSaveCorrect = false;
							}
						}
					}
				}

				if (isSaveCorrect) {
					User = user;
					SessionToken = PlayerPrefs.GetString ("TTSessionToken");
				} else {
					User = null;
					SessionToken = string.Empty;
				}
			} else {
				User = null;
				SessionToken = string.Empty;
			}
		}
		catch (Exception ex)
		{
			// Corrupt saved JSON ends logged out rather than throwing out of the LoginReady
			// handler.
			Debug.LogError ("TTLoginManager: " + ex.Message);
			User = null;
			SessionToken = string.Empty;
		}
	}
	
	
	/// <summary>
	/// With no current user, linkedUser is taken as it is. Otherwise only fields that are empty
	/// (Birthday at MinValue) are filled from linkedUser, and then the identity for loginType is
	/// copied.
	/// </summary>
	private static void CombineUser(TTLoginType loginType, TTUser linkedUser)
	{
		if (User == null)
		{
			User = new TTUser ();
			User = linkedUser;
		}
		else
		{
			if (User.Name == null || User.Name == string.Empty)
				if (linkedUser.Name != null && linkedUser.Name != string.Empty)
					User.Name = linkedUser.Name;
			if (User.Email == null || User.Email == string.Empty)
				if (linkedUser.Email != null && linkedUser.Email != string.Empty)
					User.Email = linkedUser.Email;
			if (User.Gender == null || User.Gender == string.Empty)
				if (linkedUser.Gender != null && linkedUser.Gender != string.Empty)
					User.Gender = linkedUser.Gender;
			if (User.Birthday == DateTime.MinValue)
				User.Birthday = linkedUser.Birthday;
			if (User.Location == null || User.Location == string.Empty)
				if (linkedUser.Location != null && linkedUser.Location != string.Empty)
					User.Location = linkedUser.Location;
			if (User.Locale == null || User.Locale == string.Empty)
				if (linkedUser.Locale != null && linkedUser.Locale != string.Empty)
					User.Locale = linkedUser.Locale;
			
			User.SetSocialNetworkData (loginType, linkedUser.GetSocialNetworkData (loginType).UserID, linkedUser.GetSocialNetworkData (loginType).UserName);
		}
	}
}
