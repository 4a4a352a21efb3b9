/*
 * Entering the Settings state brings both audio toggles into line with GameController's flags and
 * shows the panel; any other state hides it. Each toggle is a pair of on and off button objects,
 * with one of the two active at a time, and the click handlers flip the flag and swap the pair.
 * Other buttons lead back to the title screen, open the tutorial or replay the intro.
 */
using UnityEngine;
using pumpkin.display;


public class UISetting : MonoBehaviour
{
    const string containerPath = "UICamera";
    const string buttonMusicOnPath = "UICamera/Container/ButtonMusic";
    const string buttonMusicOffPath = "UICamera/Container/ButtonMusicOff";
    const string buttonSoundOnPath = "UICamera/Container/ButtonSound";
    const string buttonSoundOffPath = "UICamera/Container/ButtonSoundOff";


    private GameObject container;

    private GameObject buttonMusicOn;
    private GameObject buttonMusicOff;
    private GameObject buttonSoundOn;
    private GameObject buttonSoundOff;

    public GameObject _uiIntro;

    void Start()
    {
        // The state handler checks only container, but the four button lookups below must also
        // succeed before a Settings state change, since UpdateMusicButton and UpdateSoundButton
        // use them.
        container = transform.FindChild(containerPath).gameObject;

        buttonMusicOn = transform.FindChild(buttonMusicOnPath).gameObject;
        buttonMusicOff = transform.FindChild(buttonMusicOffPath).gameObject;
        buttonSoundOn = transform.FindChild(buttonSoundOnPath).gameObject;
        buttonSoundOff = transform.FindChild(buttonSoundOffPath).gameObject;
    }

    void OnEnable()
    {
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
    }

    void OnDisable()
    {
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
    }

    #region Event Handler
    void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        if (!container)
        {
            return;
        }
        switch (state)
        {
            case GameController.GameState.Settings:
                UpdateMusicButton();
                UpdateSoundButton();
                container.SetActive(true);
                break;
            default:
                container.SetActive(false);
                break;
        }
    }
    #endregion

    #region OnClick
	// Update is called once per frame
    void Update()
    {
        
    }

    public void OnCLickBack()
    {
        GameController.PlaySound("sfxButton");
        GameController.PlaySound("sfxMainMenu");
        EventsManager.ChangeGameState(GameController.GameState.TitleScreen);
    }

    public void OnCLickIntro()
    {
        // _uiIntro is activated before UIIntro.Instance is used. The Intro state change that
        // follows makes UIIntro's handler, if subscribed, show its container and call playIntro a
        // second time.
        _uiIntro.SetActive(true);
        UIIntro.Instance.playIntro();
        GameController.PlaySound("sfxButton");
        EventsManager.ChangeGameState(GameController.GameState.Intro);
    }
    //TUTORIAL
    public void OnCLickTutorial()
    {
        GameController.PlaySound("sfxButton");;
        EventsManager.ChangeGameState(GameController.GameState.Tutorial);
    }

    #region Music & Sound
    /// <summary>
    /// Keeps the two objects opposite, so just the button matching the current flag is visible and
    /// can be clicked.
    /// </summary>
    void UpdateMusicButton()
    {
        if (GameController.IsMusicOn)
        {
            buttonMusicOn.SetActive(true);
            buttonMusicOff.SetActive(false);
        }
        else
        {
            buttonMusicOn.SetActive(false);
            buttonMusicOff.SetActive(true);
        }
    }
    /// <summary>
    /// Turning music off stops every sound through AudioController.StopAll, sound effects included;
    /// turning it on plays the click and restarts the title music.
    /// </summary>
    void onMusicButtonClick()
    {
        if (GameController.IsMusicOn)
        {
            buttonMusicOn.SetActive(false);
            buttonMusicOff.SetActive(true);
            GameController.IsMusicOn = false;
            AudioController.StopAll();
        }
        else
        {
            buttonMusicOn.SetActive(true);
            buttonMusicOff.SetActive(false);
            GameController.IsMusicOn = true;
			GameController.PlaySound("sfxButton");
			GameController.PlayMusic("msxTitleScreen");
        }
    }
    void UpdateSoundButton()
    {
        if (GameController.IsSoundOn)
        {
            buttonSoundOn.SetActive(true);
            buttonSoundOff.SetActive(false);
        }
        else
        {
            buttonSoundOn.SetActive(false);
            buttonSoundOff.SetActive(true);
        }
    }
    /// <summary>
    /// Turning sound off also calls AudioController.StopAll, which stops the music too, so the title
    /// music starts again (PlayMusic plays only while music is on). The button sound plays only
    /// when turning sound on.
    /// </summary>
    void onSoundButtonClick()
    {
        if (GameController.IsSoundOn)
        {
            buttonSoundOn.SetActive(false);
            buttonSoundOff.SetActive(true);
            GameController.IsSoundOn = false;
            AudioController.StopAll();
            GameController.PlayMusic("msxTitleScreen");
        }
        else
        {
            buttonSoundOn.SetActive(true);
            buttonSoundOff.SetActive(false);
            GameController.IsSoundOn = true;
            GameController.PlaySound("sfxButton");
        }
    }
    #endregion
    #endregion
}
