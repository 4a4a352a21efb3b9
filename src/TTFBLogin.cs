/*
 * Runs a Facebook login against a Kinvey backend as a chain of state machine steps. Login starts
 * the Facebook session. When the profile event arrives, StoreUserProfile copies the profile into a
 * TTUser and LinkWithFacebook posts the Facebook token to the user endpoint. A 206 reply continues
 * to LoginToServer; a 201 reply or a successful login both lead to UpdateUserData, which writes
 * the profile back. The nested states share the outer fields through their parent reference, so
 * each step reads what the step before it stored. The failure branches and the final success all
 * end in CompleteLogin, which returns to Idle and raises LoginFinished.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using BestHTTP;
using LitJson;

/// <summary>
/// 	Facebook implementation of the login session.
/// </summary>
public class TTFBLogin : TTFSMSystem, ITTSocialLogin
{
	/// <summary>
	/// Kinvey auth token, taken from _kmd.authtoken in a 201 link reply or a 200 login reply.
	/// UpdateUserData sends it as "Kinvey &lt;token&gt;" and LoginFinished passes it out; it is
	/// empty after a reset.
	/// </summary>
	private string sessionToken;
	/// <summary>
	/// Created by StoreUserProfile and completed with ObjectID and UserName by the server replies.
	/// It is null after a reset, so a failed login reports a null user.
	/// </summary>
	private TTUser currentUser;
	/// <summary>
	/// Set true only by the Facebook logged-in event, and cleared on login failure or logout.
	/// </summary>
	private bool isLoggedIn;
	private bool isInitialized;
	private string fbUserToken;
	/// <summary>
	/// Unix seconds one hour past the moment it is computed. LinkWithFacebook and LoginToServer
	/// each recompute it just before their request.
	/// </summary>
	private int fbExpiration;
	/// <summary>
	/// Profile from the user-info event. StoreUserProfile and both server states dereference it, so
	/// they rely on that event having run first.
	/// </summary>
	private FacebookUserInfo fbUser;

	#region Implements ITTSocialLogin

	/// <summary>
	/// Raised by CompleteLogin for success and failure alike; after a failure the user is null and
	/// the token is empty.
	/// </summary>
	public Action<TTUser, string> LoginFinished { get; set; }

	public Action<bool> LogoutFinished { get; set; }

	/// <summary>
	/// Raised on every profile arrival, before the state chain starts.
	/// </summary>
	public Action LoginReady { get; set; }

	public TTLoginType LoginType {
		get {
			return TTLoginType.Facebook;
		}
	}

	#endregion

	/// <summary>
	/// InitFSM must run before SetupEvents because the event handlers move to states that InitFSM
	/// creates. ResetUserData runs first to give the fields their empty values.
	/// </summary>
	public TTFBLogin ()
	{
		ResetUserData ();

		InitFB ();
		InitFSM ();
		SetupEvents ();
	}

	#region Implements ITTSocialProvider

	public bool IsLoggedIn {
		get {
			// Both flags must hold; nothing in this class clears isInitialized once InitFB has set
			// it.
			return isLoggedIn && IsInitialized;
		}
	}

	public bool IsInitialized {
		get {
			return isInitialized;
		}
		
		private set {
			isInitialized = value;
		}
	}

	public string UserID {
		get {
			if (fbUser != null) {
				return fbUser.id;
			}

			// Empty until the profile event arrives, and again after any reset.
			return string.Empty;
		}
	}

	/// <summary>
	/// The outcome arrives later through LoginFinished, not as a return value; an uninitialized
	/// session fails at once.
	/// </summary>
	public void Login ()
	{
		// still not initialized
		if (!IsInitialized) {
			CompleteLogin (false);
			return;
		}

		// resets user data
		ResetUserData ();

		// if already logged in, then logout first
		if (isLoggedIn) {
			// Ends the existing Facebook session without raising LogoutFinished.
			FacebookSNS.Instance ().Logout ();
			isLoggedIn = false;
		}

		// The agent events subscribed in SetupEvents carry the result onward. Success sets the
		// flag, the profile event starts the state chain, and failure ends it.
		FacebookSNS.Instance ().Login ();
	}

	/// <summary>
	/// Completes synchronously; LogoutFinished fires after the user data is reset.
	/// </summary>
	public void Logout ()
	{
		// still not initialized
		if (!IsInitialized) {
			CompleteLogout (false);
			return;
		}

		// do logout
		FacebookSNS.Instance ().Logout ();
		isLoggedIn = false;

		// notify the world
		CompleteLogout (true);
	}

	#endregion

	private void SetupEvents ()
	{
		// subscribes to event when user is logged in to Facebook
		FacebookSNSAgent.OnUserLoggedIn += HandleOnUserLoggedIn;
		FacebookSNSAgent.OnUserInfoArrived += HandleOnUserInfoArrived;
		FacebookSNSAgent.OnUserFailedToLogIn += HandleOnUserFailedToLogIn;
	}

	/// <summary>
	/// The arrival of the profile makes the session ready: UserID is known from here, so
	/// LoginReady lets a saved login be checked against it. It then advances the state machine.
	/// HandleOnUserLoggedIn only sets the flag.
	/// </summary>
	void HandleOnUserInfoArrived (FacebookUserInfo userInfo)
	{
		Debug.Log ("TTFBLogin: Welcome " + userInfo.firstName);
		fbUser = userInfo;

		if (LoginReady != null) {
			LoginReady ();
		}

		GoToState (s_StoreUserProfile);
	}

	void HandleOnUserFailedToLogIn (string err)
	{
		Debug.LogError ("TTFBLogin: " + err);
		isLoggedIn = false;

		// CompleteLogin(false) resets the user data before notifying, so listeners receive a null
		// user and an empty token.
		CompleteLogin (false);
	}

	void HandleOnUserLoggedIn ()
	{
		isLoggedIn = true;
		Debug.Log ("TTFBLogin: Facebook login succeeded");
	}

	// initializes Facebook API
	private void InitFB ()
	{
		Debug.Log ("TTFBLogin: Facebook initialized, logged in: " + isLoggedIn);
		// Set true before the login status check.
		IsInitialized = true;

		// detects whether or not the user is logged in
		FacebookSNS.Instance ().DetectSSOLoginStatus ();
	}

	// reports to the world that login session is done
	private void CompleteLogin (bool isSuccess)
	{
		Debug.Log ("TTFBLogin : Complete login " + isSuccess);
		// Returning to Idle marks the chain finished, whichever step ended it.
		GoToState (s_Idle);

		if (!isSuccess) {
			ResetUserData ();
		}

		if (LoginFinished != null) {
			LoginFinished (currentUser, sessionToken);
		}
	}

	// reports to the world that logout session is done
	private void CompleteLogout (bool isSuccess)
	{
		GoToState (s_Idle);
		// User data is cleared even when the logout failed.
		ResetUserData ();

		if (LogoutFinished != null) {
			LogoutFinished (isSuccess);
		}
	}

	// reset temporary user data holders for 
	// current login session
	private void ResetUserData ()
	{
		currentUser = null;
		sessionToken = string.Empty;
		fbUserToken = string.Empty;
		fbExpiration = 0;
		fbUser = null;
	}

	#region FSM

	/// <summary>
	/// Idle has no OnEnter; it is the resting state between login attempts.
	/// </summary>
	[Serializable]
	class Idle : TTFSMState
	{
		[NonSerialized]
		public TTFBLogin parent;
	}
	Idle s_Idle;

	[Serializable]
	class StoreUserProfile : TTFSMState
	{
		[NonSerialized]
		public TTFBLogin parent;

		public override void OnEnter ()
		{
			Debug.Log ("TTFBLogin: Facebook user profile stored");

			// stores the Facebook user info to currentUser
			parent.currentUser = new TTUser ();
			parent.currentUser.Name = parent.fbUser.name;
			// Null optional fields become empty strings; Name and Locale are copied as they are.
			parent.currentUser.Gender = parent.fbUser.gender != null ? parent.fbUser.gender : string.Empty;
			parent.currentUser.PhotoURL = parent.fbUser.profilePicture != null ? parent.fbUser.profilePicture : string.Empty;
			parent.currentUser.Email = parent.fbUser.email != null ? parent.fbUser.email : string.Empty;
			// Parsed with the invariant culture; a missing birthday falls back to the Unix epoch.
			parent.currentUser.Birthday = parent.fbUser.birthday != null ? DateTime.Parse (parent.fbUser.birthday, CultureInfo.InvariantCulture) : new DateTime (1970, 1, 1);
			parent.currentUser.Location = parent.fbUser.country != null ? parent.fbUser.country : string.Empty;
			parent.currentUser.Locale = parent.fbUser.locale;

			// sets the Facebook data
			parent.currentUser.SetSocialNetworkData (TTLoginType.Facebook, parent.fbUser.id, string.Empty);

			// links Facebook with FentaZa
			parent.GoToState (parent.s_LinkWithFacebook);
		}
	}
	StoreUserProfile s_StoreUserProfile;

	[Serializable]
	class LinkWithFacebook : TTFSMState
	{
		[NonSerialized]
		public TTFBLogin parent;

		public override void OnEnter ()
		{
			// gets the Facebook user access token
			parent.fbUserToken = FacebookSNS.Instance ().GetUserAccessToken ();
			// Current UTC seconds since the Unix epoch plus 3600. For example, 1,700,000,000
			// becomes 1,700,003,600, and Convert.ToInt32 rounds away any fractional seconds.
			parent.fbExpiration = Convert.ToInt32 ((DateTime.Now.ToUniversalTime () - new DateTime (1970, 1, 1)).TotalSeconds + new TimeSpan (1, 0, 0).TotalSeconds);

			Dictionary<string, object> credentials = new Dictionary<string, object> (3);
			credentials.Add ("access_token", parent.fbUserToken);
			credentials.Add ("expires", parent.fbExpiration);
			credentials.Add ("id", parent.fbUser.id);

			Dictionary<string, object> facebookIdentity = new Dictionary<string, object> (1);
			facebookIdentity.Add ("facebook", credentials);

			Dictionary<string, object> socialIdentity = new Dictionary<string, object> (1);
			socialIdentity.Add ("_socialIdentity", facebookIdentity);

			// The body nests as {"_socialIdentity":{"facebook":{"access_token","expires","id"}}}.
			byte[] data = Encoding.UTF8.GetBytes (JsonMapper.ToJson (socialIdentity));

			// Only exceptions from building or sending the request are caught here. A request that
			// gets no reply reaches the callback with a null response, which is logged as "no
			// answer".
			try {
				// links Facebook with FentaZa
				HTTPRequest request = new HTTPRequest (new Uri ("https://baas.kinvey.com/user/YOUR_KINVEY_APP_ID"), HTTPMethods.Post, (origin, response) => {
					// 206 means the Facebook identity matched an existing account. This branch
					// reads no token from the reply, so LoginToServer fetches one.
					if (response != null && response.StatusCode == 206) {
						Debug.Log ("TTFBLogin: Facebook linked");

						// goes to login to server - as usual
						parent.GoToState (parent.s_LoginToServer);

					} else if (response != null && response.StatusCode == 201) {
						// 201 means a new account was created. Its reply already carries _id,
						// username and the auth token, so the login step is skipped.
						JsonData responseData = JsonMapper.ToObject (response.DataAsText);

						parent.currentUser.ObjectID = (string)responseData ["_id"];
						parent.currentUser.UserName = (string)responseData ["username"];
						parent.sessionToken = (string)responseData ["_kmd"] ["authtoken"];

						Debug.Log ("TTFBLogin: Facebook linked, new user detected");

						// goes to update new user's data
						parent.GoToState (parent.s_UpdateUserData);
					
					} else {
						Debug.LogError ("TTFBLogin: Link Facebook returned wrong status code (" + (response != null ? response.StatusCode.ToString () : "no answer") + ")");
						parent.CompleteLogin (false);
					}
				});

				// Link and login authenticate with app-level Basic credentials; only
				// UpdateUserData uses the session token.
				request.SetHeader ("Authorization", "Basic " + Convert.ToBase64String (Encoding.ASCII.GetBytes ("YOUR_KINVEY_APP_ID:YOUR_KINVEY_APP_SECRET")));
				request.SetHeader ("X-Kinvey-API-Version", "3");
				request.SetHeader ("Content-Type", "application/json");
				request.RawData = data;
				request.Send ();

			} catch (Exception e) {
				Debug.LogError ("TTFBLogin: " + e.Message);
				parent.CompleteLogin (false);
			}
		}
	}
	LinkWithFacebook s_LinkWithFacebook;

	[Serializable]
	class LoginToServer : TTFSMState
	{
		[NonSerialized]
		public TTFBLogin parent;

		public override void OnEnter ()
		{
			// gets the Facebook user access token
			parent.fbUserToken = FacebookSNS.Instance ().GetUserAccessToken ();
			// Same one-hour expiry as in LinkWithFacebook, recomputed at the time of this request.
			parent.fbExpiration = Convert.ToInt32 ((DateTime.Now.ToUniversalTime () - new DateTime (1970, 1, 1)).TotalSeconds + new TimeSpan (1, 0, 0).TotalSeconds);

			Dictionary<string, object> credentials = new Dictionary<string, object> (3);
			credentials.Add ("access_token", parent.fbUserToken);
			credentials.Add ("expires", parent.fbExpiration);
			credentials.Add ("id", parent.fbUser.id);

			Dictionary<string, object> facebookIdentity = new Dictionary<string, object> (1);
			facebookIdentity.Add ("facebook", credentials);

			Dictionary<string, object> socialIdentity = new Dictionary<string, object> (1);
			socialIdentity.Add ("_socialIdentity", facebookIdentity);

			byte[] data = Encoding.UTF8.GetBytes (JsonMapper.ToJson (socialIdentity));

			// logs in to server
			HTTPRequest request = new HTTPRequest (new Uri ("https://baas.kinvey.com/user/YOUR_KINVEY_APP_ID/login"), HTTPMethods.Post, (origin, response) => {
				// Any status other than 200, or no answer, ends the chain as a failed login.
				if (response != null && response.StatusCode == 200) {
					// Reads the same three fields as the 201 branch of LinkWithFacebook.
					JsonData responseData = JsonMapper.ToObject (response.DataAsText);

					// register user session data
					parent.currentUser.ObjectID = (string)responseData ["_id"];
					parent.currentUser.UserName = (string)responseData ["username"];
					parent.sessionToken = (string)responseData ["_kmd"] ["authtoken"];

					Debug.Log ("TTFBLogin: Logged in to Fentaza server");

					// goes to update user data
					parent.GoToState (parent.s_UpdateUserData);

				} else {
					Debug.LogError ("TTFBLogin: Login to server returned wrong status code (" + (response != null ? response.StatusCode.ToString () : "no answer") + ")");
					parent.CompleteLogin (false);
				}
			});

			request.SetHeader ("Authorization", "Basic " + Convert.ToBase64String (Encoding.ASCII.GetBytes ("YOUR_KINVEY_APP_ID:YOUR_KINVEY_APP_SECRET")));
			request.SetHeader ("X-Kinvey-API-Version", "3");
			request.SetHeader ("Content-Type", "application/json");
			request.RawData = data;
			request.Send ();
		}
	}
	LoginToServer s_LoginToServer;

	[Serializable]
	class UpdateUserData : TTFSMState
	{
		[NonSerialized]
		public TTFBLogin parent;

		public override void OnEnter ()
		{
			// update user data as usual
			Dictionary<string, object> facebookData = new Dictionary<string, object> (8);
			// This ID was stored by StoreUserProfile through SetSocialNetworkData.
			facebookData.Add ("id", parent.currentUser.GetSocialNetworkData (TTLoginType.Facebook).UserID);
			facebookData.Add ("name", parent.currentUser.Name);
			facebookData.Add ("email", parent.currentUser.Email);
			facebookData.Add ("gender", parent.currentUser.Gender);
			// Written back as MM/dd/yyyy with the invariant culture, so the epoch fallback is sent
			// as well.
			facebookData.Add ("birthday", parent.currentUser.Birthday.ToString ("MM/dd/yyyy", CultureInfo.InvariantCulture));
			facebookData.Add ("location", parent.currentUser.Location);
			facebookData.Add ("locale", parent.currentUser.Locale);
			facebookData.Add ("photoURL", parent.currentUser.PhotoURL);

			Dictionary<string, object> socialIdentity = new Dictionary<string, object> (1);
			socialIdentity.Add ("facebook", facebookData);

			Dictionary<string, object> userData = new Dictionary<string, object> (1);
			userData.Add ("_socialIdentity", socialIdentity);

			byte[] data = Encoding.UTF8.GetBytes (JsonMapper.ToJson (userData));

			// Targets the user's own record, whose ObjectID was set by either the 201 link reply
			// or the login reply.
			HTTPRequest request = new HTTPRequest (new Uri ("https://baas.kinvey.com/user/YOUR_KINVEY_APP_ID/" + parent.currentUser.ObjectID), HTTPMethods.Put, (origin, response) => {
				if (response != null && response.StatusCode == 200) {
					Debug.Log ("TTFBLogin: User data updated");
					// The only path that reports a successful login.
					parent.CompleteLogin (true);

				} else {
					Debug.LogError ("TTFBLogin: Update user data returned wrong status code (" + (response != null ? response.StatusCode.ToString () : "no answer") + ")");
					parent.CompleteLogin (false);
				}
			});

			
			// Requires the session token obtained in the previous step.
			request.SetHeader ("Authorization", "Kinvey " + parent.sessionToken);
			request.SetHeader ("X-Kinvey-API-Version", "3");
			request.SetHeader ("Content-Type", "application/json");
			request.RawData = data;
			request.Send ();
		}
	}
	UpdateUserData s_UpdateUserData;

	// initializes the states
	private void InitFSM ()
	{
		s_Idle = new Idle ();
		s_StoreUserProfile = new StoreUserProfile ();
		s_LinkWithFacebook = new LinkWithFacebook ();
		s_LoginToServer = new LoginToServer ();
		s_UpdateUserData = new UpdateUserData ();

		AddState (s_Idle);
		AddState (s_StoreUserProfile);
		AddState (s_LinkWithFacebook);
		AddState (s_LoginToServer);
		AddState (s_UpdateUserData);

		// Parents are assigned before any transition out of Idle, because the OnEnter methods
		// dereference parent.
		s_Idle.parent = this;
		s_StoreUserProfile.parent = this;
		s_LinkWithFacebook.parent = this;
		s_LoginToServer.parent = this;
		s_UpdateUserData.parent = this;
		
		// Starts idle; a login attempt leaves Idle only through the profile event.
		GoToState (s_Idle);
	}

	#endregion
}
