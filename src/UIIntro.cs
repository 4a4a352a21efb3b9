/*
 * Drives one movie clip with several top-level frames through the game's intro and ending. Each
 * top-level frame has its own named child clip: loading, page1, page2, end, endingPage1 and
 * endingPage2. playIntro or PlayEnding picks a starting frame. Update then polls both the
 * top-level frame and the child's playhead, and moves to the next page when the child reaches a
 * set frame. The continue button lets the player skip pages early. Finishing a sequence saves a
 * flag in PlayerInfo, changes the game state and deactivates this object, and OnDisable then drops
 * its state-change subscription.
 */
using UnityEngine;
using pumpkin.display;


public class UIIntro : MonoBehaviour
{
    const string containerPath = "UICamera/Container";
    const string buttonContinuePath = "UICamera/Container/startButton/buttonContinue";
    const string mvIntroPath = "UICamera/Container/backgroundLayout";

    private GameObject container;
    private GameObject buttonContinue;
    private MovieClipBehaviour mvIntro;

    public MovieClip mv;
    private MovieClip _pageMv;

    /// <summary>
    /// Set in Awake, so other scripts such as UISetting can reach playIntro through Instance; it
    /// stays null until this object has been awakened.
    /// </summary>
    static private UIIntro _instance;
    static public UIIntro Instance {
        get{ return _instance; }
    }

    void Awake()
    {
        _instance = this;
        mvIntro = transform.FindChild(mvIntroPath).gameObject.GetComponent<MovieClipBehaviour>();
        // mv can still be null here if the behaviour has no clip yet; Update retries the lookup.
        mv = mvIntro.movieClip;
    }

    void Start()
    {
        
        // Until Start sets container, HandleonChangeGameStateEvent ignores every state change.
        container = transform.FindChild(containerPath).gameObject;
    }

    /// <summary>
    /// If the intro was already played this session it skips loading and starts page1 on frame 2;
    /// otherwise it starts the loading clip on frame 1. Update takes over from there.
    /// </summary>
    public void playIntro()
    {
        if (GameController.IntroPlayed)
        {
            mv.gotoAndStop(2); 
            _pageMv = (MovieClip)mv.getChildByName("page1");
            _pageMv.gotoAndPlay(1); 
        }
        else
        {
            mv.gotoAndStop(1); 
            _pageMv = (MovieClip)mv.getChildByName("loading");
            _pageMv.gotoAndPlay(1);
        }

        
        
    }
    /// <summary>
    /// Starts the ending on top-level frame 5; the sound cues timed in Update then follow
    /// endingPage1's playhead.
    /// </summary>
    public void PlayEnding()
    {
        GameController.PlayMusic("level3");
        mv.gotoAndStop(5);
        _pageMv = (MovieClip)mv.getChildByName("endingPage1");
        _pageMv.gotoAndPlay(1);
    }



	void OnEnable()
	{
        // The button is looked up and its renderer hidden on every enable, so it starts invisible
        // each time the object becomes active; the button object itself stays active.
        buttonContinue = transform.FindChild(buttonContinuePath).gameObject;
        buttonContinue.GetComponent<MeshRenderer>().enabled = false;

        // The subscription is removed in OnDisable, so once EndIntro or EndEnding deactivates the
        // object it ignores state changes until it is reactivated.
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
    }
 
    void OnDisable()
    {
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
    }

    void showContinueButton()
    {
        buttonContinue.GetComponent<MeshRenderer>().enabled = true;
    }

    void hideContinueButton()
    {
        buttonContinue.GetComponent<MeshRenderer>().enabled = false;
    }

	/// <summary>
	/// The top-level frame says which page is showing, and the child clip's currentFrame is tested
	/// for an exact value. Each transition or sound fires on the Update where that child frame is
	/// reported.
	/// </summary>
	void Update () {

        // While the behaviour has no clip, the lookup is retried each frame and nothing else runs.
        if (mv == null)
        {
            mv = mvIntro.movieClip;
            if (mv == null) return;
        }

        switch(mv.currentFrame)
        {
            case 1 :   _pageMv = (MovieClip)mv.getChildByName("loading"); 
                       if (_pageMv.currentFrame == 120)
                       {
                           _pageMv.stop();

                           // LoadData runs before introPlayed is read, so the saved flag decides
                           // the path. A player whose saved introPlayed is 1 goes straight to the
                           // title screen; anyone else continues to page1 with the title music.
                           PlayerInfo.Instance.LoadData();
                           GameController.IntroPlayed = true;

                           if (PlayerInfo.Instance.introPlayed == 1) 
                           {
                              hideContinueButton();
                              GameController.IntroPlayed = true;
                              EventsManager.ChangeGameState(GameController.GameState.TitleScreen);
                              gameObject.SetActive(false);

                              PlayerInfo.Instance.introPlayed = 1;
                              PlayerInfo.Instance.SaveData();

                           } 
                           else
                           {
                               mv.gotoAndStop(2); 
                               _pageMv = (MovieClip)mv.getChildByName("page1"); 
                               _pageMv.gotoAndPlay(1);
                               GameController.PlayMusic("msxTitleScreen");
                           }
                       }
                       break;

            case 2 :   _pageMv = (MovieClip)mv.getChildByName("page1"); 
                       // page1 ends at frame 240. Its clip is rewound to frame 1 before the
                       // switch, so it starts from the beginning next time.
                       if (_pageMv.currentFrame == 240)
                       {
                           _pageMv.gotoAndStop(1);
                           mv.gotoAndStop(3);
                           _pageMv = (MovieClip)mv.getChildByName("page2"); 
                           _pageMv.gotoAndPlay(1);
                       } 

                       break;

             case 3 :  _pageMv = (MovieClip)mv.getChildByName("page2"); 
                           // At page2's frame 140, returning players finish the intro here, while
                           // first-time players see the end page on top-level frame 4 first.
                           if (_pageMv.currentFrame == 140)
                       {

                           _pageMv.gotoAndStop(1);

                           if (PlayerInfo.Instance.introPlayed == 1) 
                           {
                               EndIntro();

                           } else
                           {
                               _pageMv.gotoAndStop(1);
                               mv.gotoAndStop(4); 

                               _pageMv = (MovieClip)mv.getChildByName("end"); 
                               _pageMv.gotoAndPlay(1);
                           }


                       } 
                       break;
                      

             case 4 :  _pageMv = (MovieClip)mv.getChildByName("end"); 
                       // The end page finishes at frame 50.
                       if (_pageMv.currentFrame == 50)
                       {
                           EndIntro();
                        }
                       break;

             // Sounds are tied to endingPage1 frames; at frame 82, for example, three start
             // together. At frame 315 the sequence moves on to endingPage2 on top-level frame 6.
             case 5 :  _pageMv = (MovieClip)mv.getChildByName("endingPage1");
                       if (_pageMv.currentFrame == 22)
                       {
                           GameController.PlaySound("sfxGallop");
                       }
                       if (_pageMv.currentFrame == 35)
                       {
                           GameController.PlaySound("sfxDashAmbi");
                       }
                       if (_pageMv.currentFrame == 82)
                       {
                           GameController.PlaySound("sfxDashAnime");
                           GameController.PlaySound("sfxMorphing");
                           GameController.PlaySound("sfxFlappingWings");
                       }
                       if (_pageMv.currentFrame == 120)
                       {
                           GameController.PlaySound("sfxFlappingWings");
                       }
                       if (_pageMv.currentFrame == 165)
                       {
                           GameController.PlaySound("sfxFlappingWings");
                       }
                       if (_pageMv.currentFrame == 170)
                       {
                           GameController.PlaySound("sfxLaserEnding");
                       }
                       if (_pageMv.currentFrame == 315)
                       {
                           _pageMv.gotoAndStop(1);
                           mv.gotoAndStop(6);
                           _pageMv = (MovieClip)mv.getChildByName("endingPage2");
                           _pageMv.gotoAndPlay(1);
                       }
                       break;

             // endingPage2 plays one cue at frame 150 and ends the whole sequence at 540.
             case 6 :  _pageMv = (MovieClip)mv.getChildByName("endingPage2"); 
                       if (_pageMv.currentFrame == 150)
                       {
                           GameController.PlaySound("sfxTransformBack");
                       }
                       if (_pageMv.currentFrame == 540)
                       {
                           _pageMv.gotoAndStop(1);
                           EndEnding();
                       }
                       break;

            default: break;
        }
        
	}

    #region Event Handler
    /// <summary>
    /// Entering Intro re-reads mvIntro, mv and buttonContinue before playIntro, so playIntro works
    /// on current references. Every other state hides container without touching the clips.
    /// </summary>
    void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        if (!container)
        {
            return;
        }
        switch (state)
        {
            case GameController.GameState.Intro:		
                container.SetActive(true);
                mvIntro = transform.FindChild(mvIntroPath).gameObject.GetComponent<MovieClipBehaviour>();
                mv = mvIntro.movieClip;
                buttonContinue = transform.FindChild(buttonContinuePath).gameObject;
                playIntro();
                Debug.Log("start Intro");
                break;
            default:
                container.SetActive(false);
                break;
        }
    }
    #endregion



    #region Control


    /// <summary>
    /// Hides and rewinds the current page and returns mv to frame 1. It then marks the intro as
    /// played in both GameController and PlayerInfo and saves.
    /// </summary>
    private void EndIntro()
    {
        _pageMv.visible = false;
        _pageMv.gotoAndStop(1);
        mv.gotoAndStop(1);

        PlayerInfo.Instance.LoadData();
        GameController.IntroPlayed = true;
        PlayerInfo.Instance.introPlayed = 1;
        PlayerInfo.Instance.SaveData();

        hideContinueButton();

        // Goes back to Settings when the intro was opened from there, otherwise to the title
        // screen; deactivating the object afterwards stops Update.
        if (GameController.PrevGameState != GameController.GameState.Settings) 
        { EventsManager.ChangeGameState(GameController.GameState.TitleScreen); } 
        else {EventsManager.ChangeGameState(GameController.GameState.Settings);}

        gameObject.SetActive(false);
    }

    private void EndEnding()
    {
        _pageMv.visible = false;
        _pageMv.gotoAndStop(1);
        mv.gotoAndStop(1);

        // Records that the ending was shown; afterwards the game goes to Achievement, or back to
        // Settings when that was the previous state.
        PlayerInfo.Instance._endingPlayed = 1;
        PlayerInfo.Instance.SaveData();

        hideContinueButton();

        if (GameController.PrevGameState != GameController.GameState.Settings)
        { EventsManager.ChangeGameState(GameController.GameState.Achievement); }
        else { EventsManager.ChangeGameState(GameController.GameState.Settings); }

        gameObject.SetActive(false);

    }
    #endregion

    #region OnClick
    /// <summary>
    /// On page1 (frame 2) it jumps straight to page2, and on page2 (frame 3) it does what Update
    /// does at page2's last frame. Clicks on any other frame, such as during loading or the end
    /// page, do nothing.
    /// </summary>
    public void OnCLickContinue()
    {
        if (mv.currentFrame == 2)
        {
            GameController.PlaySound("sfxButton");
            _pageMv = (MovieClip)mv.getChildByName("page1");
            _pageMv.stop();
            mv.gotoAndStop(3);
            _pageMv = (MovieClip)mv.getChildByName("page2");
            _pageMv.gotoAndPlay(1);
        }
        else if (mv.currentFrame == 3)
        {
            _pageMv = (MovieClip)mv.getChildByName("page2");
            _pageMv.gotoAndStop(1);
            if (PlayerInfo.Instance.introPlayed == 1)
            {
                EndIntro();
            }
            else
            {
                mv.gotoAndStop(4);
                _pageMv = (MovieClip)mv.getChildByName("end");
                _pageMv.gotoAndPlay(1);
            }
        }
        
    }
    #endregion
}
