/*
 * Shows the pause menu's UICamera child while the game state is Pause, and fills three mission
 * rows from MissionManager's tables. The rows are refreshed again whenever the mission-update
 * event is raised. Resume returns to InGame and resumes TTCoroutineManager's coroutines, while
 * Quit stops the level sound and music before switching to QuitGame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;


public class UIPause : MonoBehaviour
{
    const string containerPath = "UICamera";

    private GameObject container;
    bool _isRestored = true;

    void Start()
    {
        container = transform.FindChild(containerPath).gameObject;
    }

    void OnEnable()
    {
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
        EventsManager.onUpdateUIMissionEvent += HandleonUpdateUIMissionEvent;
        
    }

    void OnDisable()
    {
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
        EventsManager.onUpdateUIMissionEvent -= HandleonUpdateUIMissionEvent;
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
            case GameController.GameState.Pause:
                TTCoroutineManager.StartCoroutine(RestoreEscapeKey());
                container.SetActive(true);
                UpdateUIMission();
                break;
            default:
                container.SetActive(false);
                break;
        }
    }
    #endregion


	void Update () {
		
        
        	
	}

    void HandleonUpdateUIMissionEvent()
    {
       UpdateUIMission();
    }

    /// <summary>
    /// Fills rows Mission1 to Mission3 from row i of the tables. Column 0 is the MissionList index,
    /// and column 1 is a 1-based type choosing the counter, so type 1 reads _missionCounters[0].
    /// MissionData column 2 equal to 1 marks the mission complete.
    /// </summary>
    void UpdateUIMission()
    {
       for (int i = 0; i < 3; i++)
        {
            GameObject frame =  transform.FindChild("UICamera/Container/MissionFrame/Mission" + (i+1)).gameObject;
            GameObject status =  frame.transform.FindChild("AcievementStatus").gameObject;
            GameObject mission = frame.transform.FindChild("TextMission").gameObject;
            GameObject detail = frame.transform.FindChild("txtDetail").gameObject;
            GameObject prize = frame.transform.FindChild("txtPrize").gameObject;
            GameObject progress = frame.transform.FindChild("MissionProgress/txtProgress").gameObject;
            GameObject gauge =  frame.transform.FindChild("MissionProgress/Gauge").gameObject;
            tk2dSprite  _backFrame =  status.GetComponent<tk2dSprite>();
            tk2dTextMesh _misTitle =  mission.GetComponent<tk2dTextMesh>();
            tk2dTextMesh _misDetail =  detail.GetComponent<tk2dTextMesh>();
            tk2dTextMesh _misPrize =  prize.GetComponent<tk2dTextMesh>();
            tk2dTextMesh _misProgress= progress.GetComponent<tk2dTextMesh>();
             
            int id = MissionManager._missionData[i,0];
            int type =  MissionManager._missionData[i,1];
            
        float counter  = MissionManager._missionCounters[type-1];
            


            // MissionList entry 6 is the goal; entries 2, 3 and 4 below give the title, detail and
            // coin bonus.
            float goal =(int) MissionManager.MissionList[id][6];
            Debug.Log("Mission type =  "+type+" Counter " + MissionManager._missionCounters[type-1]);
            Debug.Log("Mission Id =  "+id+" Goal " + (int) MissionManager.MissionList[id][6]);
           
            
            // Counter 3 with goal 10 gives 0.3 and the text "3 / 10". Counter 12 gives 1.2, which
            // is clamped to 1 so the gauge never passes full width. Goal 0 with a positive counter
            // gives infinity, which the same clamp turns into 1.
            float scalex = counter/goal;
            Debug.Log("scalex  = " + scalex);
            if( scalex >=1 ) scalex =1;


            // A completed mission shows status sprite 6, the word Complete and a full gauge,
            // whatever the counter holds.
            if(MissionManager.MissionData[i,2]==1)
                {
                     _backFrame.SetSprite(6);// Clear Status 
                     _misProgress.text = "Complete";
                     _misProgress.Commit();
                     gauge.transform.localScale  = new Vector3(1,1,1);
                    
                }
                else 
                {
                    _backFrame.SetSprite(1);// Status still fail.
                     _misProgress.text = counter + " / "+ goal;
                     _misProgress.Commit();
                     gauge.transform.localScale  = new Vector3(scalex,1,1);
                }

                int missionID = MissionManager.MissionData[i,0];
                _misTitle.text = (string) MissionManager.MissionList[missionID][2];
                _misDetail.text = (string) MissionManager.MissionList[missionID][3];
                _misPrize.text ="Bonus : "+ (int) MissionManager.MissionList[missionID][4] +" Coin";

                 // tk2dTextMesh shows new text only after Commit, so each text assignment is
                 // followed by a Commit.
                 _misTitle.Commit();
                 _misDetail.Commit();
                 _misPrize.Commit();
        }
    }


    #region OnClick
    /// <summary>
    /// The state switches back to InGame before the coroutines resume.
    /// </summary>
    public void OnCLickResume()
    {
        GameController.PlaySound("sfxButton");
        EventsManager.ChangeGameState(GameController.GameState.InGame);

        TTCoroutineManager.ResumeAllCoroutines();
    }
    public void OnCLickQuit()
    {
        AudioController.Stop("sfxLaserLvl1");
        GameController.PlaySound("sfxButton");
        AudioController.StopMusic();
        
        EventsManager.ChangeGameState(GameController.GameState.QuitGame);
    }
    #endregion

    /// <summary>
    /// Clears _isRestored for half a second each time Pause is entered. It waits with
    /// TTCoroutineManager's own WaitForSeconds because the coroutine is started through
    /// TTCoroutineManager.
    /// </summary>
    IEnumerator RestoreEscapeKey()
    {
        _isRestored = false;
        yield return new TTCoroutineManager.WaitForSeconds(0.5f);
        _isRestored = true;
    }


}
