/*
 * TTConstants holds the game's identity and backend settings, which the request code joins into
 * URLs and headers. TTManager is a singleton MonoBehaviour whose Awake starts login setup. It
 * exposes static events for match starts and item grants, and status checks read from the login
 * and UI managers. Each Show, Check and Submit method first stores its done callback on
 * TTUIManager.Instance and then opens the matching screen, so that the screen can call the
 * callback when it closes.
 */
using System;

public class TTConstants
{
	public const string GAME_ID = "pegacorn";
	public const string GAME_NAME = "Pegacorn";
	public const string GAME_PHOTO = "http://imagizer.imageshack.us/v2/150x100q90/661/QCH8Ju.png";
	public const string GAME_LINK = "https://play.google.com/store/apps/details?id=com.Fentaza.PegaCorn";
	
	/// <summary>
	/// Every request URL is built as API_URL + "/appdata/" + API_KEY + path, and API_VERSION goes
	/// into the X-Kinvey-API-Version header.
	/// </summary>
	public const string API_URL = "https://baas.kinvey.com";
	public const string API_VERSION = "3";
	public const string API_KEY = "YOUR_KINVEY_APP_KEY";
	public const string API_SECRET = "YOUR_KINVEY_APP_SECRET";
}

public class TTManager : TTSingletonMonoBehaviour<TTManager>
{	
	#region Events

	public delegate void MatchStartDelegate(string matchId, string ledaderboardId, string matchParams);
	public static event MatchStartDelegate MatchStart;
	/// <summary>
	/// The null check skips raising when nothing is subscribed. Static events keep their
	/// subscribers until they are removed.
	/// </summary>
	public static void StartMatch(string matchId, string leaderboardId, string matchParams)
	{
		if (MatchStart != null)
			MatchStart(matchId, leaderboardId, matchParams);
	}
	
	public delegate void ReceiveItemDelegate(TTInventory item, int quantity);
	public static event ReceiveItemDelegate ItemReceived;
	/// <summary>
	/// TTUIManager calls this once a request has been redeemed, passing the request's item and
	/// quantity.
	/// </summary>
	public static void ReceiveItem(TTInventory item, int quantity)
	{
		if (ItemReceived != null)
			ItemReceived(item, quantity);
	}
	
	#endregion
	
	#region Unity Hooks
	
	protected override void Awake()
	{
		base.Awake ();

		// IsFacebookReady and IsFacebookLoggedIn index loginSessions, so reading them before this
		// Awake throws NullReferenceException.
		TTLoginManager.InitLogin();
	}
	
	#endregion
	
	#region Functions
	
	public static bool IsFacebookReady
	{
		get
		{
			return TTLoginManager.loginSessions[TTLoginType.Facebook].IsInitialized;
		}
	}
	
	public static bool IsFacebookLoggedIn
	{
		get
		{
			// HasSavedLogin runs first and can clear saved login data; the module is asked only
			// when it returns true.
			return TTLoginManager.HasSavedLogin &&
				TTLoginManager.loginSessions[TTLoginType.Facebook].IsLoggedIn;
		}
	}
	
	public static bool IsUIShown
	{
		get
		{
			return TTUIManager.Instance.uiShown;
		}
	}
	
	public void ShowLogin(Action doneCallback)
	{
		// The callback is stored before the screen starts so that it is in place even if the
		// screen closes at once. Only one is kept per screen, so a second call before close
		// replaces the first.
		TTUIManager.Instance.LoginExit = doneCallback;
		TTUIManager.Instance.ShowLogin();
	}
	
	public void ShowLeaderboard(string leaderboardId, Action doneCallback)
	{
		TTUIManager.Instance.LeaderboardExit = doneCallback;
		// This overload opens on page 0.
		TTUIManager.Instance.ShowLeaderboard(leaderboardId, 0);
	}
	
	public void ShowLeaderboard(string leaderboardId, int startingPage, Action doneCallback)
	{
		TTUIManager.Instance.LeaderboardExit = doneCallback;
		TTUIManager.Instance.ShowLeaderboard(leaderboardId, startingPage);
	}
	
	public void ShowRequestItem(string itemId, int quantity, Action doneCallback)
	{
		TTUIManager.Instance.RequestExit = doneCallback;
		TTUIManager.Instance.ShowRequest(itemId, quantity);
	}
	
	public void CheckNotifications(Action doneCallback)
	{
		TTUIManager.Instance.CheckNotificationExit = doneCallback;
		TTUIManager.Instance.ShowNotifications(0);
	}
	
	public void CheckNotifications(int startingPage, Action doneCallback)
	{
		TTUIManager.Instance.CheckNotificationExit = doneCallback;
		TTUIManager.Instance.ShowNotifications(startingPage);
	}
	
	public void ShowRequestNotifications(string itemId, int quantity, Action doneCallback)
	{
		TTUIManager.Instance.RequestNotificationExit = doneCallback;
		TTUIManager.Instance.ShowRequestNotifications(itemId, quantity, 0);
	}
	
	public void ShowRequestNotifications(int startingPage, string itemId, int quantity, Action doneCallback)
	{
		TTUIManager.Instance.RequestNotificationExit = doneCallback;
		TTUIManager.Instance.ShowRequestNotifications(itemId, quantity, startingPage);
	}

	public void SubmitScore(string leaderboardId, int score, Action doneCallback)
	{
		TTUIManager.Instance.SubmitScoreFinished = doneCallback;
		TTUIManager.Instance.ShowSubmitScore(leaderboardId, score);
	}
	
	public void SubmitMatchScore(string matchId, int score, Action doneCallback)
	{
		TTUIManager.Instance.SubmitMatchScoreFinished = doneCallback;
		TTUIManager.Instance.ShowSubmitMatchScore(matchId, score);
	}
	
	#endregion
}
