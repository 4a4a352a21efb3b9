/*
 * Shows the credits screen's container only in the Credits state and returns to the title on back.
 * Several named buttons run test actions, such as adding gold, enabling god mode, unlocking all
 * achievements or resetting saved data. Each of these returns at once while _cheats is false, its
 * initial value. OnClickJojo is not gated and only plays sounds.
 */
using UnityEngine;

public class UICredits : MonoBehaviour
{
	const string 			containerPath = "UICamera";
	private bool 			_cheats = false;
	
	GameObject	 			container;
	
	// Use this for initialization
	void Start ()
	{
		container			= transform.FindChild(containerPath).gameObject;
	}
	
	void OnEnable()
	{
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}
	
	void OnDisable()
	{
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}
	
	
	void HandleonChangeGameStateEvent (GameController.GameState state)
	{
		// The container is set in Start, so a state change before that is ignored.
		if (!container) return;
		
		switch (state)
		{
		case GameController.GameState.Credits:
			container.SetActive(true);
			break;
			
		default:
			container.SetActive(false);
			break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void OnCLickBack()
	{
		GameController.PlaySound("sfxButton");
		GameController.PlaySound("sfxMainMenu");
		EventsManager.ChangeGameState(GameController.GameState.TitleScreen);
	}
	
	public void OnClickBle()
	{
		if(!_cheats)return;
		
		GameController.PlaySound("sfxNya");
		
		PlayerInfo.Instance.gold += 10000;
		PlayerInfo.Instance.SaveData();

		AchievementManager.Instance.MakeAchievementEasy();
	}
	
	public void OnClickInge()
	{	
		if(!_cheats)return;
		
		GameController.PlaySound("sfxNya");

		PlayerInfo.Instance.TestDoubleCoin();
	}
	
	public void OnClickYunita()
	{
		if(!_cheats)return;
		
		GameController.PlaySound("sfxNya");
		
		heroClass.Instance._godMode = true;
	}
	
	public void OnClickRobi()
	{
		if(!_cheats)return;
		
		GameController.PlaySound("sfxNya");

		AchievementManager.Instance.UnlockAllAchievement();
		// Rows are refreshed at once so the achievement list shows the unlock without being
		// reopened.
		AchievementMenuItems.Instance.ReloadData();
	}
	
	public void OnClickJojo()
	{
		// Bounds give 1 to 9, so every roll hits one case, and sfxNya plays after it each time.
		int random = Random.Range(1, 10);
		switch(random)
			{
				case 1:
					GameController.PlaySound("sfxPegacornShield");
					break;
				case 2:
					GameController.PlaySound("sfxPegacornPowerUpVersion1");
					break;
				case 3:
					GameController.PlaySound("sfxPegacornPowerUpVersion2");
					break;
				case 4:
					GameController.PlaySound("sfxPegacornGOO");
					break;
				case 5:
					GameController.PlaySound("sfxPegacornYeah");
					break;	
				case 6:
					GameController.PlaySound("sfxPegacornIWon");
					break;
				case 7:
					GameController.PlaySound("sfxPegacornLaugh");
					break;
				case 8:
					GameController.PlaySound("sfxPegacornMode");
					break;
				case 9:
					GameController.PlaySound("sfxScatterShot");
					break;
			}
		
		
		GameController.PlaySound("sfxNya");
	}
	
	public void OnClickOmar()
	{
		if(!_cheats)return;
		
		GameController.PlaySound("sfxNya");

		// Stored purchase records are cleared before player data is reset and saved, and then god
		// mode is switched off.
		Unibiller.clearTransactions();
		PlayerInfo.Instance.ResetData();
		PlayerInfo.Instance.SaveData();



		heroClass.Instance._godMode = false;
	}
}
