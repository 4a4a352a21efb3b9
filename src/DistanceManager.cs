/*
 * Tracks how far the hero has travelled during play and turns that distance into stage parts, boss
 * fights and stage changes. UpdateDistance must be called by outside code every frame: it adds
 * speed times Time.deltaTime and reports the rounded total to the HUD. It then compares the total
 * with three thresholds, for the next part, the next boss and the next stage. Distance, stage and
 * safe-region state are static, so they are shared by every instance. ForceNextStage schedules a
 * delayed stage change that RemoveForceNextStage can cancel.
 */
using System.Collections;
using UnityEngine;

public class DistanceManager : MonoBehaviour {
	
    public static int _stage = 1;
	public int _prevStage = 1;

	private static DistanceManager 	_instance;

	public int _stagePart = 1;
	public int _prevStagePart = 1;
	
    public float _nextPartIn;
    public float _nextBossIn;
    public float _nextStageIn= 99999;
	
    /// <summary>
    /// Static, so the total survives instance changes; only ResetDistance sets it back to 0.
    /// </summary>
    private static float 				_distance = 0;
	private static bool					_safeRegion = false;
	
	private TTCoroutineBase _forceCouroutine;
	
	private bool _forceNextStage = false;

    private float _distanceSpeed = 5f;



    /// <summary>
    /// Seconds left before a forced stage change, counted down once per second by
    /// ForceNextStageAppearance.
    /// </summary>
    private float _delay = 20;

    void Awake()
    {
		_instance = this;
        ResetDistance();
    }
	
	public static DistanceManager Instance
	{
		get 
		{ 
			return _instance; 
		}
	}

	void OnEnable()
    {
		EventsManager.onUpdateEnterSafeRegionEvent += HandleonUpdateEnterSafeRegionEvent;
		EventsManager.onUpdateExitSafeRegionEvent  += HandleonUpdateExitSafeRegionEvent;
    }
	
	
	void OnDisable()
    {
		EventsManager.onUpdateEnterSafeRegionEvent -= HandleonUpdateEnterSafeRegionEvent;
		EventsManager.onUpdateExitSafeRegionEvent  -= HandleonUpdateExitSafeRegionEvent;
    }
	
	void HandleonUpdateEnterSafeRegionEvent ()
	{
		_safeRegion = true;
        Debug.Log("ENTER SAFE REGION +++++++++++++++++++++++++++++++++++++++++++++++");
	}

	void HandleonUpdateExitSafeRegionEvent ()
	{
		_safeRegion = false;
        Debug.Log("EXIT SAFE REGION +++++++++++++++++++++++++++++++++++++++++++++++");
	}
	
	public void UpdateDistance()
    {     
        if (GameController.CurrentGameState != GameController.GameState.InGame)
            return;
		
		if (heroClass.IsDead || !heroClass.IsEnter)
			return;

        // Dashing multiplies the speed by ten, 50 units per second instead of 5; for example, one
        // 0.02-second frame adds 1 unit while dashing and 0.1 otherwise.
        if (heroClass.IsDash)
        {
            _distanceSpeed = 50;
        }
        else
        {
            _distanceSpeed = 5;
        }

        _distance +=  _distanceSpeed * Time.deltaTime;
        
        EventsManager.UpdateDistanceHudMethod(Mathf.Round(_distance));

        // Runs after the HUD update, so thresholds are tested against the distance just shown.
        checkStages();
	}
	
	
	public void ForceNextStage() {
		
		_forceNextStage = true;
		_forceCouroutine = TTCoroutineManager.StartCoroutine(ForceNextStageAppearance());
	}

	private IEnumerator ForceNextStageAppearance() {
		_delay = 20;
        while (_delay > 0)
        {
            yield return new TTCoroutineManager.WaitForSeconds(1);
            _delay--;
            
        }

        // The flag is checked after the wait, so clearing it at any point during the 20 seconds
        // stops the stage change.
        if (_forceNextStage) {
            Debug.Log("ForceNextStageAppearance XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
			CalculateNextStageDistanceProgress();
			GameController.Instance.PlayStageMusic();
			BackgroundManager.Instance.SpawnCloudTrantition();
		}
    }
	
	public void RemoveForceNextStage() {
		// Clearing the flag alone already blocks the stage change; destroying the coroutine also
		// stops the countdown.
		_delay = 0;
		_forceNextStage = false;
		TTCoroutineManager.DestroyCoroutine(_forceCouroutine);
        Debug.Log("RemoveForceNextStage XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX");
    }
	
    void checkStages()
    {
        // Music stops and the safe region starts 30 units before the boss; at 5 units per second
        // that is 6 seconds of warning.
        if (!_safeRegion && _distance >= _nextBossIn - 30)
        {
			_safeRegion = true;
			AudioController.StopMusic(3f);
			EventsManager.UpdateEnterSafeRegionMethod();
        }

        // Tested before the boss check, so reaching a new stage restores the saved part and
        // schedules the next part 100 units ahead and the next boss 500 to 649 units ahead.
        if (_distance >= _nextStageIn)
        {
			_stagePart = _prevStagePart;
            CalculateNexStagePartProgress(200);
            CalculateNextBossDistanceProgress();
			_nextStageIn = 99999;
        }
        else if (_distance >= _nextBossIn)
        {
			// Starting a boss pushes every threshold to 99999, so no part, boss or stage trigger
			// fires again until a forced stage change sets _nextStageIn.
			GameController.BossFight = true;
			GameController.PlayMusic("msxBossBattle");
            EventsManager.BossEncounterMethod(1);
			EventsManager.UpdateShowDangerMethod();
            EnemyDispenser.Instance().SpawnBoss(GameController.Stage);
			_prevStagePart = _stagePart;
            _nextBossIn = 99999;
            _nextStageIn = 99999;
            _nextPartIn = 99999;
            _stagePart = 9999;

        }
        else if (_distance >= _nextPartIn)
        {
            // Right after ResetDistance, _nextPartIn is 0, so the first in-game update lands here:
            // the next part moves 100 units ahead and _stagePart goes from 0 to 1.
            CalculateNexStagePartProgress();
            _stagePart++;
        }
   }

    public void ResetDistance()
    {
        _distance = 0;
        _nextBossIn = 0;
        _nextPartIn = 0;
		_nextStageIn = 999999;
		_safeRegion = false;
		_stage = 1;
		_stagePart = 0;
        CalculateNextBossDistanceProgress();
        BackgroundManager.Instance.ResetStage();
    }
    
    public void CalculateNextBossDistanceProgress()
    {
        Debug.Log("calculate next  Boss Distance" );
        // The integer overload of Random.Range excludes its maximum, so the boss comes 500 to 649
        // units past the current distance; for example, from 0 with a roll of 580, the safe region
        // begins at 550.
        _nextBossIn = Distance + Random.Range(500, 650);
    }
    
    public void CalculateNextStageDistanceProgress()
    {
        Debug.Log("CalculateNextStageDistanceProgress +++++++++++++++++++++++++++++++++++++++++++++++");
        _nextStageIn = Distance + 30;
		_stage++;
		// The stage number is capped at 6, so forced changes beyond the sixth stage keep it at 6.
		if(_stage>6)
		{
			_stage = 6 ;
		}
    }	

    public void CalculateNexStagePartProgress(float value = 0)
	{       
      // Both branches place the next part 100 units ahead, so the value passed in does not change
      // the result.
      if(value == 0){
        _nextPartIn = Distance + 100;
       }else{
       	_nextPartIn = Distance + 100;
       }
    }
    
	
	public static bool SafeRegion{
		get{
			return _safeRegion;
		}
		set{
			_safeRegion = value;
		}
	}
	
	public static float Distance{
		get{
			return _distance;
		}
		set{
			_distance = value;
		}
	}
}
