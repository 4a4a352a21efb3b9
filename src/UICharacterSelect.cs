/*
 * Drives the character select screen. It shows its container only in the CharacterSelect state,
 * stores the tapped character in PlayerInfo as 1 or 2 and tints the avatars to match. On Play it
 * either enters the tutorial or resets game stats and starts a run. The avatar sprites are looked
 * up in Start, so SelectCharacter relies on Start having run.
 */
using UnityEngine;

public class UICharacterSelect : MonoBehaviour
{
	const string containerPath = "UICamera";
	
	GameObject container;

	private tk2dSprite _pegaAvatar;
	private tk2dSprite _daisyAvatar;
	
	// Use this for initialization
	void Start ()
	{
		container = transform.FindChild(containerPath).gameObject;
		_pegaAvatar = transform.FindChild("UICamera/Container/PegaButton/PegaAvatar").gameObject.GetComponent<tk2dSprite>();
		_daisyAvatar = transform.FindChild("UICamera/Container/DaisyButton/DaisyAvatar").gameObject.GetComponent<tk2dSprite>();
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
		// The container is found in Start, but the handler is subscribed in OnEnable, so a state
		// change that arrives before Start is ignored.
		if (!container) return;
		
		switch (state)
		{
		case GameController.GameState.CharacterSelect:
			SelectCharacter();
			GameController.PlaySound("sfxSelectMenu");
			
			container.SetActive(true);
			break;
			
		default:
			container.SetActive(false);
			break;
		}
	}
	
	public void OnCLickBack()
	{
		GameController.PlaySound("sfxButton");
		GameController.PlaySound("sfxMainMenu");
		EventsManager.ChangeGameState(GameController.GameState.TitleScreen);
	}
	
	public void OnClickPegacorn()
	{		
		GameController.PlaySound("sfxButton");

		// Range with integer bounds excludes the top, so 0 or 1 picks either voice line with even
		// odds.
		int random = Random.Range(0, 2);
		if(random == 0)
		{
			GameController.PlaySound("sfxPegaSelect");
		}
		else
		{
			GameController.PlaySound("sfxPegaSelect2");
		}

		PlayerInfo.Instance._characterSelected = 1;
		SelectCharacter();
	}
	
	public void OnClickDaisyCoat()
	{
		GameController.PlaySound("sfxButton");

		int random = Random.Range(0, 2);
		if(random == 0)
		{
			GameController.PlaySound("sfxDaisySelect");
		}
		else
		{
			GameController.PlaySound("sfxDaisySelect2");
		}

		PlayerInfo.Instance._characterSelected = 2;
		SelectCharacter();
	}
	
	public void SelectCharacter()
	{
		// The chosen avatar is drawn in full color and the other at half gray. Any other value
		// leaves both tints unchanged.
		switch (PlayerInfo.Instance._characterSelected)
		{
			case 1:
				_pegaAvatar.color = new Color(1,1,1);
				_daisyAvatar.color = new Color(0.5f,0.5f,0.5f);
				
			break;
			case 2:
				_daisyAvatar.color = new Color(1,1,1);
				_pegaAvatar.color = new Color(0.5f,0.5f,0.5f);
				break;
			default:
			
			break;
		}
	}
	
	public void OnClickPlay()
	{
		GameController.PlaySound("sfxStartGame");
		
		MoPubAndroid.hideBanner (false);
		
		//Sound
		int random = Random.Range(0, 3);
		if(PlayerInfo.Instance._characterSelected == 1)
		{
			GameController.PlaySound("sfxPegacornYeah");
		}
		else
		{
			if(random == 0)
			{
				GameController.PlaySound("sfxLetsGoDaisy");
			}
			else
			{
				GameController.PlaySound("sfxYeahDaisy");
			}
		}
		
		
		// A value of 0 sends the player to the tutorial first. The banner hidden above is only
		// recreated on the direct in-game path.
		if(PlayerInfo.Instance._introTutorialPlayed == 0)
		{
			GameController.PlaySound("sfxStartGame");
			EventsManager.ChangeGameState(GameController.GameState.TutorialStart);

			AchievementManager.Instance.AchievementCheck(1,0); //Check Achievement
		}
		else
		{
			Debug.Log("Start Game xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
			GameController.Instance.ResetGameStats();
			
			AchievementManager.Instance.AchievementCheck(1,0); //Check Achievement
			
			GameController.PlaySound("sfxStartGame");
			EventsManager.ChangeGameState(GameController.GameState.InGame);
			EventsManager.UpdateStartGameMethod();
			

			MoPubAndroid.createBanner (GameController._bannerAdUnitId, MoPubAdPlacement.BottomCenter);
		}
	}
}
