using UnityEngine;

/// <summary>
/// The end-of-run screen. It shows the UICamera subtree only in EndGame, with the figures that
/// InitScore took from the run before GameController reset them.
/// </summary>
public class GameOverScript : MonoBehaviour
{
	const string containerPath = "UICamera";
	const string txtDistancePath = "UICamera/Container/txtDistance";
	const string txtKillPath = "UICamera/Container/txtKill";
	const string txtCoinPath = "UICamera/Container/txtCoin";
	const string txtHighScorePath = "UICamera/Container/txtHighScore";

	static GameOverScript _instance;
	public static GameOverScript Instance
	{
		get
		{
			return _instance;
		}
	}

	GameObject container;
	tk2dTextMesh txtDistance;
	tk2dTextMesh txtKill;
	tk2dTextMesh txtCoin;
	tk2dTextMesh txtHighScore;

	void Awake()
	{
		_instance = this;
		container = transform.FindChild(containerPath).gameObject;
		txtDistance = transform.FindChild(txtDistancePath).GetComponent<tk2dTextMesh>();
		txtKill = transform.FindChild(txtKillPath).GetComponent<tk2dTextMesh>();
		txtCoin = transform.FindChild(txtCoinPath).GetComponent<tk2dTextMesh>();
		txtHighScore = transform.FindChild(txtHighScorePath).GetComponent<tk2dTextMesh>();
	}

	void OnEnable()
	{
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}

	void OnDisable()
	{
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}

	/// <summary>
	/// EndGame is raised inside the SaveEndGame handlers, so SaveEndGame may still arrive after it
	/// and leaves the screen as it is.
	/// </summary>
	void HandleonChangeGameStateEvent(GameController.GameState state)
	{
		if (state != GameController.GameState.SaveEndGame)
			container.SetActive(state == GameController.GameState.EndGame);
	}

	/// <summary>
	/// Runs in SaveEndGame after the run's distance and kills are in PlayerInfo and before
	/// ResetGameStats. The run's distance is its score.
	/// </summary>
	public void InitScore()
	{
		PlayerInfo.Instance.score = PlayerInfo.Instance.distance;
		if (PlayerInfo.Instance.score > PlayerInfo.Instance.highScore)
			PlayerInfo.Instance.highScore = PlayerInfo.Instance.score;
		PlayerInfo.Instance.SaveData();

		txtDistance.text = PlayerInfo.Instance.distance + "m";
		txtDistance.Commit();
		txtKill.text = PlayerInfo.Instance.kill + "";
		txtKill.Commit();
		txtCoin.text = GameController.Instance.CoinCollected + "";
		txtCoin.Commit();
		txtHighScore.text = PlayerInfo.Instance.highScore + "m";
		txtHighScore.Commit();
	}

	/// <summary>
	/// Counts a retry for achievement 13, then plays again as the Play buttons do.
	/// </summary>
	public void OnClickRetry()
	{
		AchievementManager.Instance.AchievementCheck(13, 0);
		if (AchievementManager.Instance.IsAllAchievementUnlock()) {
			GameController.PlaySound("sfxButton");
			EventsManager.ChangeGameState(GameController.GameState.CharacterSelect);
			return;
		}
		GameController.Instance.ResetGameStats();
		AchievementManager.Instance.AchievementCheck(1, 0);
		GameController.PlaySound("sfxStartGame");
		EventsManager.ChangeGameState(GameController.GameState.InGame);
		EventsManager.UpdateStartGameMethod();
		MoPubAndroid.createBanner(GameController._bannerAdUnitId, MoPubAdPlacement.BottomCenter);
	}

	/// <summary>
	/// The state under this screen is EndGame, so the leaderboard's Back returns here instead of
	/// saving the run again.
	/// </summary>
	public void OnClickLeaderBoard()
	{
		GameController.PlaySound("sfxButton");
		EventsManager.ChangeGameState(GameController.GameState.LeaderBoard);
	}
}
