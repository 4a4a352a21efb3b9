/*
 * Drives the title screen: it shows or hides the UICamera child as game states change, plays the
 * title music and a tap-to-play sound, and turns button presses into state changes raised through
 * EventsManager. Child objects are looked up in Start, so any state event that arrives before then
 * is dropped by the null check on titleScreen. Pressed-button sprites are shown by turning their
 * MeshRenderer on in the Down callback and off in the Up callback. The quit frame is hidden at
 * Start and appears only when ShowQuitFrame is called.
 */
using UnityEngine;
using System.Collections;

public class UITitleScreen : MonoBehaviour
{
	private const string titleScreenPath = "UICamera";
	private const string buttonSettingPressedPath = "UICamera/Container/buttonSetting/buttonSettingPressed";
	private const string buttonShopPressedPath = "UICamera/Container/buttonShop/buttonShopPressed";
	private const string buttonInfoPressedPath = "UICamera/Container/buttonInfo/buttonInfoPressed";
	private const string buttonAchievementPath = "UICamera/Container/buttonAchievement";

	private GameObject titleScreen;
	private GameObject buttonSettingPressed;
	private GameObject buttonShopPressed;
	private GameObject buttonInfoPressed;
	private tk2dSprite buttonAchievement;
	private GameObject _quitFrame;

	private static UITitleScreen _instance;

	private int		_tapToPlay;

	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance and is null before any
	/// Awake has run.
	/// </summary>
	public static UITitleScreen Instance {
		get {
			return _instance;
		}
	}

	void Awake () {
		_instance = this;
	}
	
	void Start () {
		// Paths are relative to this object; FindChild returns null for a missing path, and
		// reading gameObject on that null throws.
		titleScreen			= transform.FindChild(titleScreenPath).gameObject;
		buttonSettingPressed= transform.FindChild(buttonSettingPressedPath).gameObject;
		buttonShopPressed	= transform.FindChild(buttonShopPressedPath).gameObject;
		buttonInfoPressed	= transform.FindChild(buttonInfoPressedPath).gameObject;
		buttonAchievement	= transform.FindChild(buttonAchievementPath).gameObject.GetComponent<tk2dSprite>();
		_quitFrame			= transform.FindChild("UICamera/Container/ExitFrame").gameObject;

		HideQuitFrame();
	}

	void OnEnable () {
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}

	void OnDisable () {
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}

	void HandleonChangeGameStateEvent (GameController.GameState state){
		// OnEnable subscribes before Start has looked up the children, so an early event finds
		// titleScreen unset and returns here.
		if(!titleScreen){
			return;
		}

		// The title layer stays visible for TitleScreen, Intro and QuitGame and is hidden for
		// every other state.
		switch(state){
		case GameController.GameState.TitleScreen:
		case GameController.GameState.Intro:
		case GameController.GameState.QuitGame:
			titleScreen.SetActive(true);
			break;
		default:
			titleScreen.SetActive(false);
			break;
		}

		switch(state){
		case GameController.GameState.TitleScreen:
			GameController.PlayMusic("msxTitleScreen");
			// The badge under titleScreen was off when this state was raised, so it is told here.
			EventsManager.ShowNewAchievementNotificationMethod(PlayerInfo.Instance._gotNewAchievement);
			// Runs only while the saved counter is below 1; it goes from 0 to 1 and is saved, so
			// later TitleScreen entries skip this block. Both branches reactivate the object, so
			// it ends active, and the off-on cycle runs OnDisable and OnEnable, which
			// re-subscribes this handler.
			if(PlayerInfo.Instance._showLoginTT < 1){
				PlayerInfo.Instance._showLoginTT++;
				PlayerInfo.Instance.SaveData();
				gameObject.SetActive(false);
				if(TTManager.IsFacebookLoggedIn){
					gameObject.SetActive(true);
				} else {
					gameObject.SetActive(true);
				}
			}
			// Started after the deactivation above, which stops this object's coroutines.
			StartCoroutine(PlaySoundTapToPlay());

			break;
		}
	}

	/// <summary>
	/// Waits 1.5 seconds, then plays the sound only if no earlier run has finished. Each run
	/// increments _tapToPlay and nothing in this class resets it, so the second entry to
	/// TitleScreen is silent.
	/// </summary>
	IEnumerator PlaySoundTapToPlay(){
		yield return new WaitForSeconds(1.5f);
		if(_tapToPlay == 0){
			GameController.PlaySound("sfxTapToPlay");
		}
		_tapToPlay++;
	}

	public void OnCLickStart() {
		// Ignored unless the current state is TitleScreen. With every achievement unlocked it
		// opens character select. Otherwise it hides the banner and starts the intro tutorial when
		// _introTutorialPlayed is 0, or else a fresh game with reset stats and a new bottom
		// banner.
		if(GameController.CurrentGameState == GameController.GameState.TitleScreen){

		if(AchievementManager.Instance.IsAllAchievementUnlock()){
			GameController.PlaySound("sfxButton");
				EventsManager.ChangeGameState(GameController.GameState.CharacterSelect);
			} else {
				GameController.PlaySound("sfxStartGame");
				// Hide Mopub banner
				MoPubAndroid.hideBanner(false);

				if(PlayerInfo.Instance._introTutorialPlayed == 0){
					GameController.PlaySound("sfxStartGame");
					EventsManager.ChangeGameState(GameController.GameState.TutorialStart);
					AchievementManager.Instance.AchievementCheck(1, 0);
				} else {
					Debug.Log("Start Game xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");

					GameController.Instance.ResetGameStats();

					AchievementManager.Instance.AchievementCheck(1, 0);
					GameController.PlaySound("sfxStartGame");

					EventsManager.ChangeGameState(GameController.GameState.InGame);

					EventsManager.UpdateStartGameMethod();

					// Show Mopub banner
					MoPubAndroid.createBanner(GameController._bannerAdUnitId, MoPubAdPlacement.BottomCenter);
				}
			}
		}
	}

	void Update(){

	}

	public void OnCLickSetting() {
		GameController.PlaySound("sfxButton");
		EventsManager.ChangeGameState(GameController.GameState.Settings);
	}

	public void OnCLickSettingDown(tk2dUIItem itm) {
		// Shown while the setting button is held and hidden again on release; the shop and info
		// buttons follow the same pattern.
		buttonSettingPressed.GetComponent<MeshRenderer>().enabled = true;
	}
	
	public void OnCLickSettingUp(tk2dUIItem itm) {
		buttonSettingPressed.GetComponent<MeshRenderer>().enabled = false;
	}

	public void OnCLickShop() {
		GameController.PlaySound("sfxButton");
		GameController.PlaySound("sfxItemShop");
		GameController.CurrentGameState = GameController.GameState.UpgradeMenu;
		EventsManager.ChangeGameState(GameController.GameState.UpgradeMenu);
	}

	public void OnCLickShopDown() {
		buttonShopPressed.GetComponent<MeshRenderer>().enabled = true;
	}
	
	public void OnCLickShopUp() {
		buttonShopPressed.GetComponent<MeshRenderer>().enabled = false;
	}

	public void ShowQuitFrame(){
		_quitFrame.SetActive(true);
	}

	private void HideQuitFrame(){
		_quitFrame.SetActive(false);
	}

	public void ClickQuitYes(){
		Application.Quit();
	}

	public void ClickQuitNo(){
		HideQuitFrame();
	}

	public void OnCLickAchievement() {
		// The flag is cleared before it is broadcast, so listeners are told 0.
		PlayerInfo.Instance._gotNewAchievement = 0;
		EventsManager.ShowNewAchievementNotificationMethod(PlayerInfo.Instance._gotNewAchievement);
		GameController.PlaySound("sfxButton");
		GameController.CurrentGameState = GameController.GameState.Achievement;
		EventsManager.ChangeGameState(GameController.GameState.Achievement);
	}

	public void OnCLickAchievementDown() {
	}
	
	public void OnCLickAchievementUp() {
	}

	public void OnCLickCredits() {
		GameController.PlaySound("sfxButton");
		EventsManager.ChangeGameState(GameController.GameState.Credits);
	}

	public void OnCLickCreditsDown() {
		buttonInfoPressed.GetComponent<MeshRenderer>().enabled = true;
	}
	
	public void OnCLickCreditsUp() {
		buttonInfoPressed.GetComponent<MeshRenderer>().enabled = false;
	}
}
