/*
 * Runs the in-game heads-up display: Awake caches scene objects found by fixed child paths under
 * this transform, and event handlers then keep the text meshes, buttons and power-up indicators in
 * step with the game. OnEnable subscribes the handlers to static EventsManager events and button
 * clicks, and OnDisable removes them, so updates arrive only while the component is enabled. Data
 * moves from events such as coin, distance, goo, life, power-up, danger and game state into tk2d
 * meshes, and each text assignment is followed by Commit. Clicks go the other way: they check game
 * state and hero flags, play a sound chosen by character, then raise events or change and save
 * PlayerInfo. Timed effects (dash button hide, danger blink, READY/GO) run as coroutines.
 */
using UnityEngine;
using System.Collections;

public class UIHUD : MonoBehaviour {
	/// <summary>
	/// Paths are relative to this object's transform; if one is not found, FindChild returns null
	/// and the following .gameObject access throws in Awake.
	/// </summary>
	private const string hudPath = "UICamera/Anchor (UpperCenter)/HUD";
	private const string hud2Path = "UICamera/Anchor (LowerCenter)";
	private const string hudContinuePath = "UICamera/Anchor (UpperCenter)/HUD/HUDContinue";
	private const string hudFreeLifePath = "UICamera/Anchor (UpperCenter)/HUD/HUDFreeLife";
    private const string coinHudPath = "UICamera/Anchor (UpperCenter)/HUD/HUDScore/txtCoinScore";
    private const string distanceHudPath = "UICamera/Anchor (UpperCenter)/HUD/HUDDistance/txtDistance";
    private const string txtGooPath = "UICamera/Anchor (UpperCenter)/HUD/HUDGoo/txtGoo";
    private const string txtStagePath = "UICamera/Anchor (UpperCenter)/HUD/HUDStage/txtStage";
    private const string hudDangerPath = "UICamera/Anchor (UpperCenter)/HUD/HUDDanger/SpriteDanger";
    private const string hudLifePath = "UICamera/Anchor (UpperCenter)/HUD/HUDLife";
    private const string txtLifePath = "UICamera/Anchor (UpperCenter)/HUD/HUDLife/txtLife";
    private const string pegaButtonPath = "UICamera/Anchor (LowerCenter)/HUDPegacornButton";
    private const string dashButtonPath = "UICamera/Anchor (LowerCenter)/HUDDashButton";

    private const string hudPw1Path = "UICamera/Anchor (UpperCenter)/HUD/HUDPowerUp/PowerUpIndicator1";
    private const string hudPw2Path = "UICamera/Anchor (UpperCenter)/HUD/HUDPowerUp/PowerUpIndicator2";
    private const string hudPw3Path = "UICamera/Anchor (UpperCenter)/HUD/HUDPowerUp/PowerUpIndicator3";

    private GameObject hud;
	private GameObject hud2;

    private tk2dTextMesh txtCoin;
    private tk2dTextMesh txtDistance;
    private tk2dTextMesh txtGoo;
    private tk2dTextMesh txtStage;
    private tk2dTextMesh txtLife;
    private GameObject hudLife;
    private GameObject pegaButton;
    private GameObject hudDanger;
    private tk2dUIItem pegaButtonItem;

	private GameObject hudContinue;
	private GameObject hudFreeLife;

    private GameObject _fistMissionNotif;

    private MovieClipBehaviour pegaButtonMv;
    private GameObject dashbtn;
    /// <summary>
    /// Handle to the running five-second hide timer, kept so the next ShowDashButton can cancel it
    /// before starting another.
    /// </summary>
    private TTCoroutineBase dashbtnTimer;
    private tk2dUIItem dashButtonItem;

    //hud power up
    private tk2dSprite hudPw1;
    private tk2dSprite hudPw2;
    private tk2dSprite hudPw3;
    private tk2dSpriteAnimator hudPw1Anim;
    private tk2dSpriteAnimator hudPw2Anim;
    private tk2dSpriteAnimator hudPw3Anim;
    private tk2dTextMesh hudPw1Text;
    private tk2dTextMesh hudPw2Text;
    private tk2dTextMesh hudPw3Text;

    /// <summary>
    /// Set in Awake, so it stays null until the first UIHUD wakes and then points at the most
    /// recently awoken one.
    /// </summary>
    static UIHUD _instance;
	public static UIHUD Instance
	{
		get
		{
			return _instance;
		}
	}
	
	void Awake () {

        _instance = this;
		hud = transform.FindChild(hudPath).gameObject;
		hud2 = transform.FindChild(hud2Path).gameObject;

		hudLife = transform.FindChild(hudLifePath).gameObject;
		hudContinue = transform.FindChild(hudContinuePath).gameObject;
		hudFreeLife = transform.FindChild(hudFreeLifePath).gameObject;
        
        txtCoin = transform.FindChild(coinHudPath).gameObject.GetComponent<tk2dTextMesh>();
        txtDistance = transform.FindChild(distanceHudPath).gameObject.GetComponent<tk2dTextMesh>();
        txtGoo = transform.FindChild(txtGooPath).gameObject.GetComponent<tk2dTextMesh>();

		txtLife = transform.FindChild (txtLifePath).gameObject.GetComponent<tk2dTextMesh>();

        pegaButton = transform.FindChild(pegaButtonPath).gameObject;
        pegaButtonItem = pegaButton.GetComponent<tk2dUIItem>();
        pegaButtonMv = pegaButton.GetComponent<MovieClipBehaviour>();

        txtStage = transform.FindChild(txtStagePath).gameObject.GetComponent<tk2dTextMesh>();
        dashbtn = transform.FindChild(dashButtonPath).gameObject;
        dashButtonItem = dashbtn.GetComponent<tk2dUIItem>();

        hudPw1 = transform.FindChild(hudPw1Path).gameObject.GetComponent<tk2dSprite>();
        hudPw2 = transform.FindChild(hudPw2Path).gameObject.GetComponent<tk2dSprite>();
        hudPw3 = transform.FindChild(hudPw3Path).gameObject.GetComponent<tk2dSprite>();

        // Each indicator sprite must have children named "TimeDuration" and "txtTime", or these
        // lookups throw.
        hudPw1Anim = hudPw1.transform.FindChild("TimeDuration").gameObject.GetComponent<tk2dSpriteAnimator>();
        hudPw2Anim = hudPw2.transform.FindChild("TimeDuration").gameObject.GetComponent<tk2dSpriteAnimator>();
        hudPw3Anim = hudPw3.transform.FindChild("TimeDuration").gameObject.GetComponent<tk2dSpriteAnimator>();

        hudPw1Text = hudPw1.transform.FindChild("txtTime").gameObject.GetComponent<tk2dTextMesh>();
        hudPw2Text = hudPw2.transform.FindChild("txtTime").gameObject.GetComponent<tk2dTextMesh>();
        hudPw3Text = hudPw3.transform.FindChild("txtTime").gameObject.GetComponent<tk2dTextMesh>();

        //set not active
        hudPw1.gameObject.SetActive(false);
        hudPw2.gameObject.SetActive(false);
        hudPw3.gameObject.SetActive(false);
	}

    void Start()
    {
        // Start runs once after the first OnEnable, so the pegacorn button begins hidden until a
        // show or update event turns it on.
        pegaButton.SetActive(false);
    }

	void OnEnable () {
        //get danger object
        hudDanger = transform.FindChild(hudDangerPath).gameObject;
        hudDanger.GetComponent<MeshRenderer>().enabled = false;
        //disable hudcontinue
        hudContinue.SetActive(false);
		hudFreeLife.SetActive(false);
        //update event
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
        EventsManager.onUpdateCoinHudEvent += HandleonUpdateCoinHudEvent;
        EventsManager.onUpdateDistanceHudEvent += HandleonUpdateDistanceHudEvent;
        EventsManager.onUpdateGooHudEvent += HandleonUpdateGooHudEvent;
        EventsManager.onShowPegacornButtonEvent += HandleonShowPegacornButtonEvent;
        EventsManager.onShowDashButtonEvent += HandleonShowDashButtonEvent;
        EventsManager.onUpdateLifeHudEvent += HandleonUpdateLifeHudEvent;
        EventsManager.onUpdateShowDangerEvent += HandleonUpdateShowDangerEvent;
        EventsManager.onShowContinuePopUpEvent += HandleonShowContinuePopUpEvent;
		EventsManager.onShowFreeLifePopUpEvent += HandleonShowFreeLifePopUpEvent;
        EventsManager.onUpdatePegacornButtonHudEvent += HandleonUpdatePegacornButtonHudEvent;

        //power up indicator
        EventsManager.onUpdatePowerUpIndicatorEvent += HandleonUpdatePowerUpIndicatorEvent;
        EventsManager.onHidePowerUpIndicatorEvent += HandleonHidePowerUpIndicatorEvent;

        //add click event
        pegaButtonItem.OnClick += HandleOnClickPegaButtonItem;
        dashButtonItem.OnClick += HandleOnClickDash1000mButtonItem;

        //call show dash button
        ShowDashButton();
	}

    /// <summary>
    /// Only ever shows the button, and only while goo is positive; unlike
    /// HandleonShowPegacornButtonEvent it does not check IsPegacornMode.
    /// </summary>
    void HandleonUpdatePegacornButtonHudEvent()
    {
        if (PlayerInfo.Instance.unicornGoo > 0)
        {
            pegaButton.SetActive(true);
        }
    }

    void OnDisable () {
		//unregister
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
        EventsManager.onUpdateCoinHudEvent -= HandleonUpdateCoinHudEvent;
        EventsManager.onUpdateDistanceHudEvent -= HandleonUpdateDistanceHudEvent;
        EventsManager.onUpdateGooHudEvent -= HandleonUpdateGooHudEvent;
        EventsManager.onShowPegacornButtonEvent -= HandleonShowPegacornButtonEvent;
        EventsManager.onShowDashButtonEvent -= HandleonShowDashButtonEvent;
        EventsManager.onUpdateLifeHudEvent -= HandleonUpdateLifeHudEvent;
        EventsManager.onUpdateShowDangerEvent -= HandleonUpdateShowDangerEvent;
        EventsManager.onShowContinuePopUpEvent -= HandleonShowContinuePopUpEvent;
        EventsManager.onUpdatePegacornButtonHudEvent -= HandleonUpdatePegacornButtonHudEvent;

        EventsManager.onUpdatePowerUpIndicatorEvent -= HandleonUpdatePowerUpIndicatorEvent;

        EventsManager.onShowFreeLifePopUpEvent -= HandleonShowFreeLifePopUpEvent;
        EventsManager.onHidePowerUpIndicatorEvent -= HandleonHidePowerUpIndicatorEvent;

        //click item
        pegaButtonItem.OnClick -= HandleOnClickPegaButtonItem;
        dashButtonItem.OnClick -= HandleOnClickDash1000mButtonItem;
	}

    /// <summary>
    /// Requests are ignored while pegacorn mode is active, so the button keeps whatever state it
    /// had.
    /// </summary>
    void HandleonShowPegacornButtonEvent(bool value)
    {
        if (GameController.IsPegacornMode)
            return;

        if (value)
        {
            pegaButton.SetActive(true);
        }
        else
        {
            pegaButton.SetActive(false);
        }
    }

	void HandleOnClickPegaButtonItem()
	{
        // A click counts only in the InGame state and when the hero is neither dead nor
        // invincible; otherwise nothing changes.
        if (GameController.CurrentGameState != GameController.GameState.InGame)
            return;

        if (heroClass.IsDead || heroClass.IsInvincible)
            return;

        if (PlayerInfo.Instance._characterSelected == 1)
        {
            GameController.PlaySound("sfxPegacornMode");
        }
        else
        {
            GameController.PlaySound("sfxPegaCornModeDaisy");
        }

        // The button is hidden before the mode-change event is raised, so it is already off when
        // pegacorn mode starts.
        pegaButton.SetActive(false);
        EventsManager.UpdateChangePegacornMode(true);
	}

    /// <summary>
    /// Types 1 to 3 hide one slot; any other value hides all three.
    /// </summary>
    void HandleonHidePowerUpIndicatorEvent(int type)
    {
        switch (type)
        {
            case 1: hudPw1.gameObject.SetActive(false); break;
            case 2: hudPw2.gameObject.SetActive(false); break;
            case 3: hudPw3.gameObject.SetActive(false); break;
            default:
                hudPw1.gameObject.SetActive(false);
                hudPw2.gameObject.SetActive(false);
                hudPw3.gameObject.SetActive(false);
                break;
        }
    }

    void HandleonUpdatePowerUpIndicatorEvent(int type, int second)
    {
        //play progress
        switch(type)
        {
            case 1:
                hudPw1.gameObject.SetActive(true);
                // Restarting from frame 0 resets the duration bar when a power-up in the same slot
                // is collected again.
                hudPw1Anim.PlayFrom("PowerUpDuration", 0);
                // The seconds are shown as a plain integer, e.g. type 2 with second 10 shows "10"
                // in the second slot; any type outside 1 to 3 hides all slots.
                hudPw1Text.text = "" + second;
                hudPw1Text.Commit();
                break;
            case 2:
                hudPw2.gameObject.SetActive(true);
                hudPw2Anim.PlayFrom("PowerUpDuration", 0);
                hudPw2Text.text = "" + second;
                hudPw2Text.Commit();
                break;
            case 3:
                hudPw3.gameObject.SetActive(true);
                hudPw3Anim.PlayFrom("PowerUpDuration", 0);
                hudPw3Text.text = "" + second;
                hudPw3Text.Commit();
                break;
            default:
                hudPw1.gameObject.SetActive(false);
                hudPw2.gameObject.SetActive(false);
                hudPw3.gameObject.SetActive(false);
                break;
        }
    }

	void HandleonUpdateLifeHudEvent ()
	{
        // Reloads stored player data first, so the count shown is the saved extraLife value, not
        // one held only in memory.
        PlayerInfo.Instance.LoadData();
		txtLife.text = PlayerInfo.Instance.extraLife + "";
		txtLife.Commit ();
	}
   
	void HandleonUpdateCoinHudEvent (int value)
	{
		// The format adds group separators and keeps at least one digit, e.g. 1234567 shows
		// "1,234,567" in an English culture and 0 shows "0".
		txtCoin.text = value.ToString("#,##0");
        txtCoin.Commit();
	}
    
	void HandleonUpdateDistanceHudEvent (float value)
	{
		// Default float formatting, e.g. 12.5 shows "12.5"; no rounding is applied here.
		txtDistance.text = value + "";
        txtDistance.Commit();
	}

	void HandleonUpdateGooHudEvent (int value)
	{
        // Negative values are clamped, e.g. -3 shows "0".
        if (value <= 0)
        {
            value = 0;
        }
		txtGoo.text = value + "";
		txtGoo.Commit ();
	}

    void HideDashButton()
    {
        dashbtn.SetActive(false);
    }

    void ShowDashButton()
    {
        // Hiding first means the button stays off whenever PlayerInfo is missing or the checks
        // below fail.
        HideDashButton();
        if (PlayerInfo.Instance == null)
            return;

        if (PlayerInfo.Instance.dash1 > 0 && heroClass.IsEnter)
        {
            dashbtn.SetActive(true);
            // Each show starts a new 5 s timer and cancels the earlier one, so a show again gets
            // its full 5 s.
            TTCoroutineManager.DestroyCoroutine(dashbtnTimer);
            dashbtnTimer = TTCoroutineManager.StartCoroutine(HideDashButtonTimer());
        }
    }

    /// <summary>
    /// Runs on TTCoroutineManager rather than this MonoBehaviour, so disabling this component does
    /// not by itself stop the timer.
    /// </summary>
    IEnumerator HideDashButtonTimer()
    {
        yield return new TTCoroutineManager.WaitForSeconds(5f);
        dashbtn.SetActive(false);
    }

	void HandleonShowFreeLifePopUpEvent ()
	{
		hudFreeLife.SetActive(true);
	}

    void HandleonShowContinuePopUpEvent()
    {
        hudContinue.SetActive(true);
    }

    void HandleOnClickDash1000mButtonItem()
    {
        // Dashing is allowed only InGame and when the hero is neither dead nor in pegacorn mode.
        if (GameController.CurrentGameState != GameController.GameState.InGame)
            return;

        if (heroClass.IsDead || heroClass.PegacornMode)
            return;

        int dashCount = PlayerInfo.Instance.dash1;
        // The integer Random.Range excludes its upper bound, so random is 1 or 2 with equal
        // chance, picking one of two sounds.
        int random = Random.Range(1, 3);
        if(PlayerInfo.Instance._characterSelected == 1)
        {
            if (random == 1)
            {
                GameController.PlaySound("sfxPegacornLaugh");
            }
            else
            {
                GameController.PlaySound("sfxPegacornYeah");
            }
        }
        else
        {
            if(random == 1)
            {
                GameController.PlaySound("sfxLetsGoDaisy");
            }
            else
            {
                GameController.PlaySound("sfxYeahDaisy");
            }
        }        

        // The whole current dash count is passed both to the event and to UseDash, then saved,
        // before the button is hidden.
        EventsManager.useDashButtonMethod(dashCount);
        PlayerInfo.Instance.UseDash(dashCount);
        PlayerInfo.Instance.SaveData();
        
        //update UI/HUD/HUDDashButton is not active
        HideDashButton();
    }

	void HandleonUpdateShowDangerEvent ()
	{
		// Each event starts its own ShowDanger, so two close events run two blink sequences on the
		// same renderer at once.
		StartCoroutine(ShowDanger());
	}
	
	void HandleonShowDashButtonEvent ()
	{
        ShowDashButton();
	}

	void HandleonChangeGameStateEvent (GameController.GameState state)
    {
        // Unity's overloaded bool check returns early when the HUD object is missing or destroyed.
        if(!hud) {
			return;
		}

        switch (state)
        {
            // InGame and Pause share this branch, so the HUD stays visible while paused; every
            // other state hides both halves.
            case GameController.GameState.InGame:
            case GameController.GameState.Pause:
                hud.SetActive(true);
                hud2.SetActive(true);

                // Looked up on each InGame or Pause change; OnClickPause reads this field, so this
                // branch must have run before a pause click.
                _fistMissionNotif = transform.FindChild("UICamera/Anchor (UpperCenter)/HUD/HUDPauseButton/MissionNotification").gameObject;
                // A value of 0 means the first mission notification has not yet been dismissed by
                // a pause click.
                if (PlayerInfo.Instance._fistTimeMissionNotification == 0)
                {
                    _fistMissionNotif.SetActive(true);
                }
                else
                {
                    _fistMissionNotif.SetActive(false);
                }
                // Raises the life update event, which reaches HandleonUpdateLifeHudEvent while
                // this component is subscribed.
                EventsManager.UpdateLifeHudMethod();
                break;
            default:
                hud.SetActive(false);
                hud2.SetActive(false);
                break;
        }
	}

	public void ShowStageHUD() {
		StartCoroutine(ShowStage());
	}

	public void OnClickContinueYes() {
		// Both popups are hidden and AcceptFreeLife runs before the sound and the continue event.
		hudContinue.SetActive(false);
		hudFreeLife.SetActive(false);
		heroClass.Instance.AcceptFreeLife();

        // As in the dash click, random is 1 or 2 and picks one of two sounds for the selected
        // character.
        int random = Random.Range(1, 3);
        if (PlayerInfo.Instance._characterSelected == 1)
        {
            if (random == 1)
            {
                GameController.PlaySound("sfxPegacornLaugh");
            }
            else
            {
                GameController.PlaySound("sfxPegacornYeah");
            }
        }
        else
        {
            if (random == 1)
            {
                GameController.PlaySound("sfxLetsGoDaisy");
            }
            else
            {
                GameController.PlaySound("sfxYeahDaisy");
            }
        }
		EventsManager.UseContinueGameMethod(true);
	}

	public void OnClickContinueNo() {
		hudContinue.SetActive(false);
		hudFreeLife.SetActive(false);
		// Declining only closes the popups and reports false; no player data is changed here.
		EventsManager.UseContinueGameMethod(false);
	}

    public void  OnClickPause()
    {
        // On the first pause the notification is hidden, the flag set to 1 and saved, so it does
        // not return on later InGame or Pause changes.
        if (PlayerInfo.Instance._fistTimeMissionNotification == 0)
        {
            _fistMissionNotif.SetActive(false);
            PlayerInfo.Instance._fistTimeMissionNotification = 1;
            PlayerInfo.Instance.SaveData();
        }

        // The new-mission flag is cleared and its notification hidden before the game is paused.
        PlayerInfo.Instance._gotCompleteNewMission = 0;
        EventsManager.ShowNewMissionNotificationMethod(0);
        GameController.Instance.PauseGame();
    }

	/// <summary>
	/// blink counts 20 down to 1: even values show the warning and odd ones hide it, giving ten
	/// on/off pairs of 0.2 s each, about 4 s in all.
	/// </summary>
	IEnumerator ShowDanger() {
        GameController.PlaySound("sfxDanger");
		int blink = 20;
		while (blink > 0) {
			if(blink%2 == 0)
				hudDanger.GetComponent<MeshRenderer>().enabled = true;
			else
				hudDanger.GetComponent<MeshRenderer>().enabled = false;
			
			blink--;
			yield return new WaitForSeconds(0.2f);
		}
		// The renderer is forced off after the loop, then the boss health bar event is raised once
		// the warning ends.
		hudDanger.GetComponent<MeshRenderer>().enabled = false;
		EventsManager.ShowBossHealthBarMethod();
	}


	IEnumerator ShowStage() {
		// Starts small and fully transparent; the renderer is switched on only now so no stale
		// frame is seen.
		txtStage.scale = new Vector3(2, 2, .5f);
		txtStage.color = new Color(1, 1, 1, 0);
        txtStage.GetComponent<MeshRenderer>().enabled = true;
        txtStage.text = "READY";
		txtStage.Commit();
        GameController.PlaySound("sfxReadyGO");
		float alpha = 0;
		// Alpha rises by 0.1 per step, about ten steps, while scale grows 0.01 per step; float
		// rounding can add one step.
		while (alpha < 1) {
			txtStage.color = new Color(1, 1, 1, alpha);
			alpha+=0.1f;
			txtStage.scale += new Vector3(.01f, .01f, 0);
			yield return new WaitForSeconds(0.01f);
		}
		// Holds READY fully visible for 0.45 s before switching to GO!!.
		yield return new WaitForSeconds(.45f);
        txtStage.text = "GO!!";
		txtStage.Commit();

		// Alpha falls by 0.05 per step, about twenty steps, while scale grows a further 0.1 per
		// step, so GO!! fades as it enlarges.
		while (alpha > 0) {
			txtStage.color = new Color(1, 1, 1, alpha);
			alpha-=0.05f;
			txtStage.scale += new Vector3(.1f, .1f, 0);
			yield return new WaitForSeconds(0.01f);
		}
		// The renderer is turned off before scale and colour are reset, so the opaque colour set
		// after it is never seen and the next call starts from its own values.
		txtStage.color = new Color(1, 1, 1, 0);
        txtStage.GetComponent<MeshRenderer>().enabled = false;
		txtStage.scale = new Vector3(2, 2, 2);
		txtStage.color = new Color(1, 1, 1, 1);
		yield return new WaitForSeconds(0.01f);
	}

	//Power Up
	public void ClickSpread() {
		EventsManager.CollectPowerUp(1);
	}
	public void ClickMagnet() {
		EventsManager.CollectPowerUp(3);
	}
	public void ClickShield() {
		EventsManager.CollectPowerUp(4);
	}
}
