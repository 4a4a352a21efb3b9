using System;
using UnityEngine;

/// <summary>
/// The view behind TTManager's Show calls. Each Show call stores nothing itself: TTManager sets the
/// done callback first, and the view calls it when its work is over.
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

	public void ShowLogin()
	{
	}

	public void ShowLeaderboard(string leaderboardId, int startingPage)
	{
	}

	public void ShowRequest(string itemId, int quantity)
	{
	}

	public void ShowNotifications(int startingPage)
	{
	}

	public void ShowRequestNotifications(string itemId, int quantity, int startingPage)
	{
	}

	public void ShowSubmitScore(string leaderboardId, int score)
	{
	}

	public void ShowSubmitMatchScore(string matchId, int score)
	{
	}
}
