/*
 * Shows the tutorial layer for the TutorialStart and Tutorial states, hides it for every other
 * state, and moves through _tutorialTextures on each TutorialClick. Both states restart at page 0.
 * _tutorialMode records which of the two states started the tutorial, and that decides where it
 * exits.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour
{
	private const string containerPath = "UICamera";

	private GameObject container;
	private GameObject _tutorial;
	public Texture[]	_tutorialTextures;
	private int        _tutorialMode;

	private int		_tutorialPage;

	void Awake () {
		container			= transform.FindChild(containerPath).gameObject;
		
		_tutorial				= container.transform.FindChild("Container/Tutorial").gameObject;

	}
	
	void Start () {
	}

	void OnEnable () {
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}
	
	void OnDisable () {
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}

	void HandleonChangeGameStateEvent (GameController.GameState state){
		if(!container){
			return;
		}

		switch(state){
		case GameController.GameState.TutorialStart:
			
			_tutorialPage = 0;
			_tutorialMode = 0;

			// On TutorialStart the layer is shown only for a player who has not played the intro,
			// but the first page texture is set either way.
			if(PlayerInfo.Instance._introTutorialPlayed == 0){
			container.SetActive(true);
			}
			SetTutorialPage();
			break;
		case GameController.GameState.Tutorial:

			_tutorialPage = 0;
			_tutorialMode = 1;
			
			container.SetActive(true);
			SetTutorialPage();
			break;
		default:
			container.SetActive(false);
			break;
		}
	}

	void Update(){
		
	}

	void SetTutorialPage(){

		_tutorial.renderer.material.mainTexture = _tutorialTextures[_tutorialPage];

	}

	/// <summary>
	/// Skips pages by path: before the intro is played the pages shown are 0, 1, 3, 5, and
	/// afterwards they are 0, 1, 2, 3, 5. Reaching 6 ends the tutorial, so _tutorialTextures needs
	/// at least six entries.
	/// </summary>
	void TutorialClick(){

		_tutorialPage++;
		
		if(PlayerInfo.Instance._introTutorialPlayed == 0){

		if(_tutorialPage == 2){
			_tutorialPage = 3;
		} else if(_tutorialPage == 4){
			_tutorialPage = 5;
		}
		} else {

		if(_tutorialPage == 4){
			_tutorialPage = 5;
		}
		}
		
		if(_tutorialPage >= 6){
			
			if(PlayerInfo.Instance._introTutorialPlayed == 0){
			PlayerInfo.Instance._introTutorialPlayed = 1;
			PlayerInfo.Instance.SaveData();
			}

			// _tutorialMode is 0 for TutorialStart, which continues into play, and 1 for Tutorial,
			// which returns to settings.
			if(_tutorialMode == 0){
				EventsManager.ChangeGameState(GameController.GameState.InGame);
			} else {
				EventsManager.ChangeGameState(GameController.GameState.Settings);
			}
		} else {
			
			SetTutorialPage();
		}
		
	}
}
