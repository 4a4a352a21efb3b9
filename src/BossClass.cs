/*
 * Base boss component built on FSMSystem. Awake registers the state objects and points each one
 * back at this boss. OnEnable resets health and clips, subscribes to game-state changes and enters
 * the current state; OnDisable exits that state, unsubscribes and stops coroutines. Update
 * forwards to the current state's OnUpdate, and FixedUpdate forwards to OnCoroutineUpdate unless
 * paused. States drive attacks through the shared ammo and timing fields, the single
 * shoot-coroutine slot and _sync. getDamage lowers health and flashes the clip, and at zero it
 * notifies the game, marks the boss dead and enters the destroyed state.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;

public class BossClass : FSMSystem
{
    [HideInInspector]
    public BossStateIdle stBossStateIdle;
    [HideInInspector]
    public BossStateEntry stBossStateEntry;
    [HideInInspector]
    public BossStateEntry2 stBossStateEntry2;
    [HideInInspector]
    public BossStateDestroyed stBossStateDestroyed;

    [HideInInspector]
    public BossStateMovementPattern1 stBossStateMovementPattern1;
    [HideInInspector]
    public BossStateMovementPattern2 stBossStateMovementPattern2;
    [HideInInspector]
    public BossStateMovementPattern3 stBossStateMovementPattern3;

    [HideInInspector]
    public Boss2StateMovementPattern stBoss2StateMovementPattern;
    [HideInInspector]
    public Boss3StateMovementPattern stBoss3StateMovementPattern;

    [HideInInspector]
    public EnemyStateDestroyed stEnemyStateDestroyed;
    [HideInInspector]
    public EnemyStateMoveIn stEnemyStateMoveIn;
    [HideInInspector]
    public EnemyStateMoveInCircle stEnemyStateMoveInCircle;
    [HideInInspector]
    public EnemyStateMoveBat stEnemyStateMoveBat;
    [HideInInspector]
    public EnemyStateMoveNShoot stEnemyStateMoveNShoot;
    
    /// <summary>
    /// Attack tuning fields that the states read and overwrite. For example,
    /// Boss2StateMovementPattern sets _bulletAmmo to 4 at the start of each volley.
    /// </summary>
    [HideInInspector]
    public int _bulletMagz = 3;
    [HideInInspector]
    public int _bulletAmmo = 3;
    [HideInInspector]
    public float _bulletSpeed = 50f;
    [HideInInspector]
    public float _shootCountDown = 3f;
    [HideInInspector]
    public float _shootDelay = 0.3f;
    [HideInInspector]
    public float _reloadTime = 1f;
    /// <summary>
    /// Set by each subclass's Awake before base.Awake. ResumeAnimation uses it to choose which
    /// child clip to restart.
    /// </summary>
    [HideInInspector]
    public int _type = 1;
    [HideInInspector]
    public int _bulletType = 1;

    [HideInInspector]
    public float health;
    [HideInInspector]
    public float maxHealth = 500f;
    [HideInInspector]
    public bool isDead;
    [HideInInspector]
    public bool isStop;

    [HideInInspector]
    public int moveType;
    private bool _isFlashing;
    private IEnumerator _flash;

    [HideInInspector]
    public float _speed = -600;

    /// <summary>
    /// UpdateMovement recycles the boss once its y drops to this value or below.
    /// </summary>
    [HideInInspector]
    public float _recycleArea = -600f;

    [HideInInspector]
    [SerializeField]
	public float _travelledDistance;

    /// <summary>
    /// Flash alternates between these two colors by index % 2.
    /// </summary>
    protected Color[] colors = { Color.white, Color.red, };

    protected bool   bMovieClipInit = false;
    [HideInInspector]
    public MovieClipBehaviour mv;
    /// <summary>
    /// The "idle" child of the root clip. Frame 1 is the idle pose and frame 2 the attack pose, as
    /// GiantAttack and SetIdle use them.
    /// </summary>
    [HideInInspector]
    public pumpkin.display.MovieClip bossMv;
    [HideInInspector]
    public pumpkin.display.MovieClip bossDeadMv;

    /// <summary>
    /// Registering the states in Awake ensures they exist before OnEnable calls StartFSM, because
    /// Awake runs before OnEnable.
    /// </summary>
    protected virtual void Awake() 
    {
        InitFSM();
    }

    protected virtual void Start () 
	{
        InitMovieClipsComponents ();
        SetupEnemyAttribute ();
	}

    private void InitMovieClipsComponents() 
    {
        mv = GetComponent<MovieClipBehaviour>();
        bossMv = mv.movieClip.getChildByName<pumpkin.display.MovieClip>("idle");
    }

    /// <summary>
    /// Holds only the most recently started volley. A volley started without stopping the earlier
    /// one leaves that earlier coroutine running and no longer reachable through this slot.
    /// </summary>
    private System.Collections.IEnumerator _shoot;
    public void StartShootCoroutine( System.Collections.IEnumerator shoot )
    {
        _shoot = shoot;
        StartCoroutine( shoot );
    }
    /// <summary>
    /// Stops the volley started last through StartShootCoroutine. A coroutine started from an
    /// IEnumerator is not stopped by its name.
    /// </summary>
    public void StopShootCoroutine( string shootCoroutineName )
    {
        if ( _shoot != null ) StopCoroutine( _shoot );
    }

    private void SetupEnemyAttribute()
    {
        bossMv.gotoAndStop(1);
    }

	/// <summary>
	/// Called from OnEnable, so a recycled boss comes back alive, at full health and on frame 1. It
	/// fetches mv and bossMv again because on the first spawn OnEnable runs before Start.
	/// </summary>
	private void Initialize() 
	{
        GetComponent<MovieClipBehaviour>().movieClip.gotoAndStop(1);
		mv = GetComponent<MovieClipBehaviour>();
        bossMv = mv.movieClip.getChildByName<pumpkin.display.MovieClip>("idle");
		isDead = false;
        isStop = false;
        // Subclasses recompute maxHealth after base.OnEnable and set health again, so this value
        // holds only until then.
        health = maxHealth;
		ResumeAnimation();
	}

   /// <summary>
   /// Re-enters the current state without calling its OnExit first.
   /// </summary>
   public void UpdateMoveType(int type)
   {
       moveType = type;
       CurrentState.OnEnter();
   }

   /// <summary>
   /// Order matters: Initialize first, then subscribe, then StartFSM. Subclass overrides call this
   /// base and then switch to their entry state with GoToState.
   /// </summary>
   protected virtual void OnEnable()
   {
      Initialize();
      
      EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
      StartFSM();
   }

   /// <summary>
   /// StopAllCoroutines also ends volleys, flashes and _sync waits that were started on this boss.
   /// </summary>
   protected virtual void OnDisable()
   {
      ExitFSM();

      EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
      StopAllCoroutines();
   }
   
   /// <summary>
   /// Each state registered here receives this boss as its owner; the Enemy* state fields are
   /// neither registered nor given an owner.
   /// </summary>
   private void InitFSM()
   {
      AddState(stBossStateIdle);
      AddState(stBossStateEntry);
      AddState(stBossStateEntry2);
      AddState(stBossStateMovementPattern1);
      AddState(stBossStateMovementPattern2);
      AddState(stBossStateMovementPattern3);
      AddState(stBossStateDestroyed);

      AddState(stBoss2StateMovementPattern);
      AddState(stBoss3StateMovementPattern);
      
      stBossStateIdle.boss = this;
      stBossStateEntry.boss = this;
      stBossStateEntry2.boss = this;
      stBossStateMovementPattern1.boss = this;
      stBossStateMovementPattern2.boss = this;
      stBossStateMovementPattern3.boss = this;
      stBoss2StateMovementPattern.boss = this;
      stBoss3StateMovementPattern.boss = this;
      stBossStateDestroyed.boss = this;
   }
   
   private void StartFSM()
   {
      CurrentState.OnEnter();
   }
   
   private void ExitFSM()
   {
      CurrentState.OnExit();
   }

   public void HideHealthBar()
   {
   }
   
   public void ShowHealthBar()
   {
   }
   
   public void UpdateHealthBar(float health, float maxHealth)
   {
   }
   
   private void HandleonChangeGameStateEvent(GameController.GameState state)
   {
      //When PLAY
      switch (state)
      {
         case GameController.GameState.InGame:
            ResumeAnimation();
            _isPause = false;
         break;
         
         //When Pause
         case GameController.GameState.Pause:
            _isPause = true;
            Debug.Log("Enemy Pause " + _type);
         break;
         
         default:
            Debug.Log("Remove  enemy change game state");
            // Stops this object's iTween first so a path tween no longer moves the object after it
            // is recycled.
            iTween.Stop(gameObject);
            this.Recycle();
         break;
      }
   }
   
   /// <summary>
   /// Runs even while paused; states check pause themselves, as Boss2StateMovementPattern does with
   /// GameController.IsPause.
   /// </summary>
   private void Update() 
   {
      CurrentState.OnUpdate();
   }
   
   void FixedUpdate() 
   {
      // While paused, stopAll is called again on every fixed step, so clips stay stopped until an
      // InGame event.
      if (_isPause)
      {
         PauseAnimation();
         return;
      }
      else
      {
         CurrentState.OnCoroutineUpdate();
      }
   }

   private void PauseAnimation()
   {
        mv.movieClip.stopAll ();
   }

   /// <summary>
   /// Restarts the clips that PauseAnimation stopped. Type 1 plays its "wings" child. Type 2 acts
   /// only when the root clip is on frame 1, playing the "idle" or "attack" child of bossMv
   /// according to bossMv's frame. Type 3 does nothing.
   /// </summary>
   private void ResumeAnimation()
   {
        switch (_type)
        { 
            case 1:
                MovieClip mvWings = (MovieClip)mv.movieClip.getChildByName("wings");
                mvWings.play();
            break;

            case 2:
                if (mv.movieClip.currentFrame == 1)
                {
                    if (bossMv.currentFrame == 1)
                    {
                        bossMv.getChildByName<pumpkin.display.MovieClip>("idle").play();
                    }
                    else if (bossMv.currentFrame == 2)
                    {
                        bossMv.getChildByName<pumpkin.display.MovieClip>("attack").play();
                    }
                }
            break;

            case 3:
            break;
        }
   }

   protected virtual void OnPathComplete()
   {
       if (!isDead) 
       {
           iTween.Stop(gameObject);

           // Random.Range(0,3) yields 0, 1 or 2, so each of the three pattern states is picked
           // with equal chance.
           int rnd = Random.Range(0,3);
           switch(rnd)
           {
                case 0: GoToState(stBossStateMovementPattern1); break;
                case 1: GoToState(stBossStateMovementPattern2); break;
                case 2: GoToState(stBossStateMovementPattern3); break;
                case 3: GoToState(stBossStateMovementPattern2); break;
           }
            
       }
   }

    public virtual void GiantAttack() 
    {
        bossMv.gotoAndStop(2);
    }

    public virtual void GiantIdle() 
    {
        bossMv.gotoAndStop(1);
    }

    public virtual void LaserAttack() 
    {
        bossMv.gotoAndStop(2);
    }

    public virtual void SetIdle() 
    {
        bossMv.gotoAndStop(1);
    }
    
   /// <summary>
   /// Every hit, including a lethal one, resets the tint and restarts Flash, so overlapping hits
   /// never leave the clip stuck on red. The health bar receives the unclamped value; BossHealthBar
   /// clamps its scale at 0 itself.
   /// </summary>
   public void getDamage( int dmg )
   {       
        // After death further hits are ignored, so the defeat notifications and the achievement
        // check run only once.
        if (isDead) { return;}

        health -= dmg;
        EventsManager.UpdateBossHealthBarMethod(health, maxHealth);

        _isFlashing = false;
        mv.movieClip.colorTransform = new Color(1, 1, 1, 1);
        if (_flash != null) StopCoroutine(_flash);
        _flash = Flash(50 * 0.001f, 0.02f);
        StartCoroutine(_flash);

        if (health <= 0)
        {
            health = 0;
            GameController.PlaySound("sfxEnemyDestroy");
            GameController.Instance.HandleonUpdateBossDefeatedEvent( transform );
            DistanceManager.Instance.ForceNextStage();
            EventsManager.EnemyDestroyed(transform);
            isDead = true;
            isStop = false;
            Debug.Log("Dead animation");
            // Frame 3 of the root clip is shown for the death.
            mv.movieClip.gotoAndStop( 3 );

            AchievementManager.Instance.AchievementCheck( 8 );

            GoToState(stBossStateDestroyed);
        }
   }

    protected virtual void CloseEyes()
    {
    }

   public void PlayShootSfx( int typeSfx )
   {
        switch (typeSfx)
        {   
            case 1:
               GameController.PlaySound("sfxEnemyShoot");
            break;
        }
   }

    /// <summary>
    /// Runs PauseCoroutine on this boss and returns its Coroutine, so a state can yield it to wait
    /// out a pause. Because it runs on the boss, the boss's StopAllCoroutines also ends it.
    /// </summary>
    public Coroutine _sync()
    {
        return StartCoroutine(PauseCoroutine());
    }
    
    /// <summary>
    /// Polls every fixed update while paused, then always waits for the end of the frame. Even when
    /// not paused it therefore returns only at the end of the current frame.
    /// </summary>
    public IEnumerator PauseCoroutine()
    {
        while (_isPause)
        {
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForEndOfFrame();
    }
    
    
    
    /// <summary>
    /// Tints once per interval until the summed intervals reach time. With (0.05, 0.02), elapsed
    /// steps through 0, 0.02 and 0.04, giving white, red and white, and the loop exits at 0.06 with
    /// white restored.
    /// </summary>
    private IEnumerator Flash(float time, float intervalTime)
    {
        _isFlashing = true;
        float elapsedTime = 0f;
        int index = 0;
        while (elapsedTime < time)
        {
            mv.movieClip.colorTransform = colors[index % 2];
            elapsedTime += intervalTime;
            index++;
            yield return new WaitForSeconds( intervalTime );
        }
        mv.movieClip.colorTransform = new Color(1, 1, 1, 1);
        _isFlashing = false;
    }

    public bool IsPause { get { return _isPause; } }
    private bool _isPause;
    public bool IsDead()
    {
        return isDead;
    }
    
    public Transform getTransform
    {
        get
        {
            return transform;
        }
    }

}
