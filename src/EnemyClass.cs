/*
 * Drives one enemy as a state machine whose states are held in the fields below. Awake takes an id
 * from GameController, caches the movie-clip children and registers all eight states with a
 * back-reference, so CurrentState exists before OnEnable resets health and enters it. Update and
 * FixedUpdate forward to the current state, and FixedUpdate does so only while not paused. Damage
 * lowers health and flashes the clip; at zero it swaps to the death frame and moves to the
 * destroyed state. Finishing the path, a game state other than InGame or Pause, or a direct
 * RecycleEnemy call hands the object back through Recycle.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using UnityEngine;
public class EnemyClass : FSMSystem
{
    /// <summary>
    /// All eight state fields must be assigned before Awake, because InitFSM adds each one and
    /// writes its enemy field.
    /// </summary>
    [HideInInspector]
    public EnemyStateIdle stEnemyStateIdle;
    [HideInInspector]
    public EnemyStateMove stEnemyStateMove;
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
    [HideInInspector]
    public ChestStateMoveFlyIn stChestStateMoveFlyIn;
    /// <summary>
    /// Reset to maxHealth on every enable. When a hit takes it to zero or below, getDamage floors
    /// it at 0.
    /// </summary>
    [HideInInspector]
    public float health;
    [HideInInspector]
    public bool isDead;
    [HideInInspector]
    public bool isStop;
    [SerializeField]
    [HideInInspector]
    public float _travelledDistance;
    [HideInInspector]
    public int moveType;
    /// <summary>
    /// Stays false until the first Initialize finishes. On that first enable the health-bar reset
    /// in Initialize is skipped, because InitMovieClipsComponents has only just hidden the bar.
    /// </summary>
    protected bool bMovieClipInit;
    [HideInInspector]
    public MovieClipBehaviour mv;
    [HideInInspector]
    public MovieClip enemyMv;
    [HideInInspector]
    public MovieClip enemyDeadMv;
    [HideInInspector]
    public MovieClip healthBarMv;
    [HideInInspector]
    public MovieClip healthBarFrameMv;
    [HideInInspector]
    public MovieClip healthBarGaugeMv;
    [HideInInspector]
    public TTCoroutineBase crShoot;
    [HideInInspector]
    public int _id;
    private bool _isPause;
    /// <summary>
    /// Latches true in FixedUpdate the first time x lies strictly between -250 and 250. Only
    /// Initialize clears it.
    /// </summary>
    private bool _onScreen;
    /// <summary>
    /// Flash picks from these by index parity: even passes are white and odd passes are red.
    /// </summary>
    protected Color[] colors = { Color.white, Color.red };

    [HideInInspector]
    public int _bulletAmmo = 3;
    [HideInInspector]
    public float _bulletSpeed = 50;
    [HideInInspector]
    public float _shootCountDown = 3;
    [HideInInspector]
    public float _shootDelay = 0.3f;
    [HideInInspector]
    public float _bulletMagz = 6f;
    [HideInInspector]
    public float _reloadTime = 1.5f;
    [HideInInspector]
    public int _type = 1;
    [HideInInspector]
    public int _lv = 1;
    [HideInInspector]
    public int _bulletType = 1;
    [HideInInspector]
    public float maxHealth = 2f;
    [HideInInspector]
    public float _speed = -600;
    [HideInInspector]
    public float _recycleArea = -600;

    protected virtual void Awake()
    {
        // Read in Awake, which runs once per object, so the id is the enemy count when the object
        // is first created and not when it is reused.
        _id = GameController.Instance._enemyCount;
        InitMovieClipsComponents();
        // Must run here because OnEnable comes after Awake and calls StartFSM, which uses
        // CurrentState.
        InitFSM();
    }
    // Use this for initialization
    protected virtual void Start()
    {
        SetupEnemyAttribute();
    }
    public void StartShootCoroutine(IEnumerator shoot)
    {
        // Overwrites any earlier handle, so DestroyCoroutine can stop only the most recent shoot
        // coroutine.
        crShoot = TTCoroutineManager.StartCoroutine(shoot);
    }
    private void SetupEnemyAttribute()
    {
        mv.movieClip.gotoAndStop(1);
        // The monsters clip's frame number equals the level, so _lv 3 shows frame 3.
        enemyMv.gotoAndStop(_lv);
    }
    public void DestroyCoroutine()
    {

        if (crShoot != null)
        {
            TTCoroutineManager.DestroyCoroutine(crShoot);
        }

    }
    private void InitMovieClipsComponents()
    {
        mv = GetComponent<MovieClipBehaviour>();
        // The health bar's frame and gauge children are what Show/HideHealthBar toggle and what
        // UpdateHealthBar scales.
        enemyMv = mv.movieClip.getChildByName("monsters") as MovieClip;
        healthBarMv = mv.movieClip.getChildByName("healthBar") as MovieClip;
        healthBarFrameMv = healthBarMv.getChildByName("frame") as MovieClip;
        healthBarGaugeMv = healthBarMv.getChildByName("gauge") as MovieClip;
        HideHealthBar();
    }
    private void Initialize()
    {
        // Runs on every enable, so a reused enemy comes back alive, unstopped, off-screen and at
        // full health.
        _onScreen = false;
        isDead = false;
        isStop = false;
        health = maxHealth;
        mv.movieClip.gotoAndStop(1);
        enemyMv.gotoAndStop(_lv);
        // On later enables the bar is hidden again and the gauge is reset to scale 1, since health
        // equals maxHealth here.
        if (bMovieClipInit)
        {
            mv.movieClip.gotoAndStop(1);
            HideHealthBar();
            UpdateHealthBar(health, maxHealth);
        }
        bMovieClipInit = true;
    }
    public virtual void SetParameter(int lv)
    {
        _lv = lv;
        enemyMv.gotoAndStop(_lv);
        // Re-runs the current state's OnEnter without calling OnExit, so the state can pick up the
        // new level. UpdateMoveType does the same for moveType.
        CurrentState.OnEnter();
    }
    public void UpdateMoveType(int type)
    {
        moveType = type;
        CurrentState.OnEnter();
    }
    protected virtual void OnEnable()
    {
        Initialize();
        // Subscribed here and removed in OnDisable, so an inactive enemy receives no game-state
        // events.
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
        StartFSM();
    }
    protected virtual void OnDisable()
    {
        // Gives the current state its OnExit before the object goes inactive, pairing with the
        // OnEnter called from OnEnable.
        ExitFSM();
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
        this.StopAllCoroutines();


    }
    void InitFSM()
    {
        
        AddState(stEnemyStateMove);
        AddState(stEnemyStateDestroyed);
        AddState(stEnemyStateMoveIn);
        AddState(stEnemyStateIdle);
        AddState(stEnemyStateMoveInCircle);
        AddState(stEnemyStateMoveBat);
        AddState(stEnemyStateMoveNShoot);
        AddState(stChestStateMoveFlyIn);

        
        
        
		stEnemyStateDestroyed.enemy=this;	
		stEnemyStateMove.enemy=this;
        stEnemyStateMoveIn.enemy = this;
        stEnemyStateIdle.enemy = this;
        stEnemyStateMoveInCircle.enemy = this;
        stEnemyStateMoveBat.enemy = this;
        stEnemyStateMoveNShoot.enemy = this;
        stChestStateMoveFlyIn.enemy = this;

    }
    void StartFSM()
    {
        CurrentState.OnEnter();
    }
    void ExitFSM()
    {
        CurrentState.OnExit();
    }
    public void HideHealthBar()
    {
        healthBarFrameMv.visible = false;
        healthBarGaugeMv.visible = false;

    }
    public void ShowHealthBar()
    {
        healthBarFrameMv.visible = true;
        healthBarGaugeMv.visible = true;

    }
    public void UpdateHealthBar(float health, float maxHealth)
    {
        // Only the low end is clamped. Health 1 of 2 gives scale 0.5 and health -1 gives 0, while
        // health above maxHealth would stretch the gauge past 1.
        float percent = health / maxHealth;
        if (percent <= 0)
            percent = 0;
        if (healthBarGaugeMv != null)
            healthBarGaugeMv.scaleX = percent;
    }

    void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        switch (state)
        {
            case GameController.GameState.InGame:
                // Restarts the clips that PauseAnimation stopped, then clears the flag.
                ResumeAnimation();
                _isPause = false;
                break;
            case GameController.GameState.Pause:
                _isPause = true;
                Debug.Log("Enemy Pause " + _type);
                break;
            // Any state other than InGame or Pause removes the enemy through RecycleEnemy.
            default:
                Debug.Log("Remove  enemy change game state");
                RecycleEnemy();

                break;

        }
    }
    void Update()
    {
        // Runs every frame even while paused; only FixedUpdate honours _isPause.
        CurrentState.OnUpdate();
    }
    void FixedUpdate()
    {
        // While paused, all clip animation is stopped on each physics step and the state's
        // OnCoroutineUpdate is skipped.
        if (_isPause)
            PauseAnimation();
        else
        CurrentState.OnCoroutineUpdate();

        if (!_onScreen)
            if (transform.position.x > -250f)
                if (transform.position.x < 250f)
                    _onScreen = true;


        
    }

    void PauseAnimation()
    {
       
        mv.movieClip.stopAll();

    }
    void ResumeAnimation()
    {
        // Frame 1 is the living enemy and any other frame is the death frame set in getDamage, so
        // the matching child clip is restarted.
        if (mv.movieClip.currentFrame == 1)
            mv.movieClip.getChildByName<MovieClip>("monsters").getChildByName<MovieClip>("_monster").play();
        else mv.movieClip.getChildByName<MovieClip>("dead").play();

    }
    public void OnPathComplete()
    {
        // A destroyed enemy is already marked dead, so finishing its path does not report its
        // removal a second time.
        if (!isDead)
        {
            RecycleEnemy();
        }
    }
    public void RecycleEnemy()
    {

        // Marked dead first, so getDamage and OnPathComplete ignore the enemy from now on. Tweens
        // are stopped before Recycle so none keeps moving the object.
        isDead = true;
        EventsManager.EnemyRemovedMethod(_type);
        iTween.Stop(this.gameObject);
        this.Recycle();
    }
    public virtual void getDamage(int dmg)
    {
        // Hits on a dead enemy are ignored. With maxHealth 2 and dmg 1, the first hit leaves
        // health 1 and a half gauge, and the second reaches 0 and kills.
        if (isDead)
            return;

        health -= dmg;
        UpdateHealthBar(health, maxHealth);
        ShowHealthBar();

        // The flash starts on every hit, including the killing one.
        TTCoroutineManager.StartCoroutine(Flash(0.05f, 0.02f));

        if (health <= 0)
        {
            health = 0;
           
            	
            // Frame 2 of the root clip holds the dead child, which plays from its first frame;
            // ResumeAnimation relies on this frame split.
            mv.movieClip.gotoAndStop(2);
            enemyDeadMv = mv.movieClip.getChildByName<MovieClip>("dead");
            enemyDeadMv.gotoAndPlay(1);
            GameController.PlaySound("sfxEnemyDestroy");
            HideHealthBar();
            isStop = false;
            EventsManager.EnemyDestroyed(transform);
            isDead = true;
            // The destroyed state received this enemy as its back-reference in InitFSM.
            GoToState(stEnemyStateDestroyed);

        }


    }
    protected IEnumerator Flash(float time, float intervalTime)
    {
        // Time advances by the interval per pass, so 0.05 s at 0.02 s gives three white/red swaps.
        float elapsedTime = 0;
        int index = 0;
        while (elapsedTime < time)
        {
            mv.movieClip.colorTransform = colors[index % 2];
            elapsedTime += intervalTime;
            index++;
            yield return new TTCoroutineManager.WaitForSeconds(intervalTime);
        }

        // Ends on opaque white, whatever colour the last pass left.
        mv.movieClip.colorTransform = new Color(1, 1, 1, 1);

    }
    public void PlayShootSfx(int typeSfx)
    {
        switch (typeSfx)
        {
            // Only type 1 has a sound; any other value plays nothing.
            case 1: GameController.PlaySound("sfxEnemyShoot"); break;

        }
    }
    public bool IsPause
    {
        get
        {
            return _isPause;
        }
    }
    public bool IsDead()
    {
        return isDead;
    }
    public bool OnScreen
    {
        get
        {
            return _onScreen;
        }
    }
    public Transform getTransform
    {
        get
        {
            return this.transform;
        }
    }
}
