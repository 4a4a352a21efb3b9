/*
 * Enemy component that owns a state machine of pattern states, health and health-bar display,
 * damage handling and recycling. Awake looks up the health bar and registers all sixteen
 * serialized pattern states, giving each a back-reference to this entity. Each enable re-enters
 * the current state, so a recycled enemy restarts its pattern. Damage either flashes the sprite
 * and scales the health gauge, or runs the death sequence and recycles. Game-state events, iTween
 * path completion and the meteor state's off-screen check all end in RecycleEntity.
 */
using UnityEngine;
using System.Collections;

public class EntityClass : FSMSystem
{
	public bool _isMeteor = false;
	protected GameObject _healthBar = null;
	protected GameObject _healthGauge = null;
	protected tk2dSprite _sprite;
	
	public bool _isDead = false;
	public bool _onScreen = false;
	protected bool _isPause = false;
	
	protected int _moveType = 0;
	
	[HideInInspector]
	public int _id;
	[HideInInspector]
	public EnemyA1PatternState stEnemyA1PatternState;
	[HideInInspector]
	public EnemyA2PatternState stEnemyA2PatternState;
	[HideInInspector]
	public EnemyA3PatternState stEnemyA3PatternState;
	[HideInInspector]
	public EnemyB1PatternState stEnemyB1PatternState;
	[HideInInspector]
	public EnemyB2PatternState stEnemyB2PatternState;
	[HideInInspector]
	public EnemyB3PatternState stEnemyB3PatternState;
	[HideInInspector]
	public EnemyC1PatternState stEnemyC1PatternState;
	[HideInInspector]
	public EnemyC2PatternState stEnemyC2PatternState;
	[HideInInspector]
	public EnemyC3PatternState stEnemyC3PatternState;
	[HideInInspector]
	public EnemyD1PatternState stEnemyD1PatternState;
	[HideInInspector]
	public EnemyD2PatternState stEnemyD2PatternState;
	[HideInInspector]
	public EnemyD3PatternState stEnemyD3PatternState;
	[HideInInspector]
	public EnemyE1PatternState stEnemyE1PatternState;
	[HideInInspector]
	public EnemyE2PatternState stEnemyE2PatternState;
	[HideInInspector]
	public EnemyE3PatternState stEnemyE3PatternState;
	[HideInInspector]
	public MeteorPatternState stMeteorPatternState;

	[HideInInspector]
	public TTCoroutineBase crShoot = null;
	[HideInInspector]
	public TTCoroutineBase crFlashing = null;
	
	protected tk2dSpriteAnimator _animation;
	protected float _maxHealth = 1000.0f;
	protected float _health = 1000.0f;
	protected float _healthP = 1.0f;
	[HideInInspector]
	public int _bulletAmmo = 3;
	[HideInInspector]
	public int _bulletType = 1;
	[HideInInspector]
	public float _shootCountDown = 3f;
	[HideInInspector]
	public float _shootDelay = 0.3f;
	[HideInInspector]
	public float _bulletMagz = 6;
	[HideInInspector]
	public float _reloadTime = 1.5f;
	[HideInInspector]
	public float _bulletSpeed = 20.0f;
	[HideInInspector]
	public int _type = 1;
	[HideInInspector]
	public int _lv = 1;
	
	/// <summary>
	/// Y threshold read by MeteorPatternState: a meteor at or below -900 is counted as avoided and
	/// recycled.
	/// </summary>
	[HideInInspector]
	public float _recycleArea = -900f;
	#region Unity Method
	protected virtual void Awake ()
	{
		// Requires the child objects HealthBarPrefab and HealthBarPrefab/HealthBarGauge; if either
		// is missing, FindChild returns null and reading gameObject throws.
		_healthBar = transform.FindChild ("HealthBarPrefab").gameObject;
		_healthGauge = transform.FindChild ("HealthBarPrefab/HealthBarGauge").gameObject;
		_sprite = GetComponent<tk2dSprite> ();
		HideHealthBar ();
		InitFSM ();
	}
	protected virtual void Start ()
	{
		
	}

	protected virtual void InitStats ()
	{
		_health = _maxHealth;
		_isDead = false;
		_onScreen = false;
		_isPause = false;
		_healthP = 1.0f;
		_moveType = 0;
		_sprite.color = Color.white;
		_animation = GetComponent<tk2dSpriteAnimator> ();
	}
	
	protected virtual void OnEnable ()
	{
		// The id is taken from the controller's enemy count at each enable, so a reused instance
		// gets a new id.
		_id = GameController.Instance._enemyCount;
		
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
		UpdateHealthBar ();
		HideHealthBar ();
		// Enters the current state again on each enable, restarting its path and shooting.
		StartFSM ();
	}
	
	protected virtual void OnDisable ()
	{
		ExitFSM ();
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
		StopAllCoroutines ();
	}
	
	#endregion
	#region FSM Method
	/// <summary>
	/// States are serialized fields on this component, so they exist before Awake; this registers
	/// them with the FSMSystem and sets the enemy back-reference their methods rely on.
	/// </summary>
	protected void InitFSM ()
	{
		//Add all states to the FSM
		AddState (stEnemyA1PatternState);
		AddState (stEnemyA2PatternState);
		AddState (stEnemyA3PatternState);
		AddState (stEnemyB1PatternState);
		AddState (stEnemyB2PatternState);
		AddState (stEnemyB3PatternState);
		AddState (stEnemyC1PatternState);
		AddState (stEnemyC2PatternState);
		AddState (stEnemyC3PatternState);
		AddState (stEnemyD1PatternState);
		AddState (stEnemyD2PatternState);
		AddState (stEnemyD3PatternState);
		AddState (stEnemyE1PatternState);
		AddState (stEnemyE2PatternState);
		AddState (stEnemyE3PatternState);
		AddState (stMeteorPatternState);
		
		stEnemyA1PatternState.enemy = this;
		stEnemyA2PatternState.enemy = this;
		stEnemyA3PatternState.enemy = this;
		stEnemyB1PatternState.enemy = this;
		stEnemyB2PatternState.enemy = this;
		stEnemyB3PatternState.enemy = this;
		stEnemyC1PatternState.enemy = this;
		stEnemyC2PatternState.enemy = this;
		stEnemyC3PatternState.enemy = this;
		stEnemyD1PatternState.enemy = this;
		stEnemyD2PatternState.enemy = this;
		stEnemyD3PatternState.enemy = this;
		stEnemyE1PatternState.enemy = this;
		stEnemyE2PatternState.enemy = this;
		stEnemyE3PatternState.enemy = this;
		stMeteorPatternState.enemy = this;
		
	}
	protected void StartFSM ()
	{
		CurrentState.OnEnter ();
	}
	
	protected void ExitFSM ()
	{
		CurrentState.OnExit ();
	}
	#endregion
	void HandleonChangeGameStateEvent (GameController.GameState state)
	{
		// InGame clears the pause flag, Pause sets it, and every other game state recycles this
		// entity.
		switch (state) {
		case GameController.GameState.InGame:
			ResumeAnimation ();
			_isPause = false;
			break;
		case GameController.GameState.Pause:
			_isPause = true;
			break;
		default:
			RecycleEntity ();
			break;
		}
	}
	#region Getter & Setter
	
	public bool IsDead {
		get {
			return _isDead;
		}
		set {
			_isDead = value;
		}
	}
	
	public bool OnScreen {
		get {
			return _onScreen;
		}
		set {
			_onScreen = value;
		}
	}
	
	public float RecycleArea {
		get { return this._recycleArea; }
	}
	public int MoveType {
		get {
			return _moveType;
		}
		set {
			_moveType = value;
		}
	}
	#endregion
	
	#region Status Condition
	protected void UpdateHealthBar ()
	{
		// Does nothing while the bar is hidden. With health 250 of 1000 the gauge's x scale
		// becomes 0.25; a negative ratio is clamped to 0.
		if (!_healthBar.activeInHierarchy)
		return;
		_healthP = _health / _maxHealth;
		if (_healthP <= 0) {
			_healthP = 0;
		}
		_healthGauge.transform.localScale = new Vector3 (_healthP, 1, 1);
	}

	protected void ShowHealthBar ()
	{
		if (_healthBar.activeInHierarchy)
			return;
		_healthBar.SetActive (true);
	}
	
	protected void HideHealthBar ()
	{
		if (!_healthBar.activeInHierarchy)
			return;
		_healthBar.SetActive (false);
	}
	#endregion
	#region Public Method
	/// <summary>
	/// Stores the move type, then re-enters the current state so its OnEnter reads the new value;
	/// patternType is not read here.
	/// </summary>
	public void SetParameter (int moveType = 0, int patternType = 0)
	{
		_moveType = moveType;
		CurrentState.OnEnter ();
	}
	
	public virtual void GetDamage (int damage)
	{
		if (_isDead) {
			return;
		}
		
		// Once health reaches 0 or less, the branch below runs once, because _isDead blocks later
		// calls at the top.
		_health -= damage;
		
		if (_health <= 0) {
			_isDead = true;
			HideHealthBar ();
			GameController.PlaySound ("sfxEnemyDestroy");
			// The mission checks receive the running destroyed total and a count of 1;
			// RecycleEntity is called last, after the explosion and events.
			GameController.EnemyDestroyed++;
			EnemyDispenser.Instance().GetEnemyExplotion.Spawn (transform.position, transform.rotation);
			EventsManager.EnemyDestroyed (transform);
			MissionManager.Instance.MissionCheck (3, GameController.EnemyDestroyed);
			MissionManager.Instance.MissionCheck (4, 1);
			RecycleEntity ();
		} else {
			// The bar is shown before it is updated because UpdateHealthBar returns early while
			// the bar is inactive.
			ShowHealthBar ();
			UpdateHealthBar ();
			// While a flash is running, further hits do not start another, so rapid hits give one
			// red-white cycle.
			if (crFlashing == null) {
				crFlashing = TTCoroutineManager.StartCoroutine (Flashing ());
			}
		}
	}

	public void OnPathComplete ()
	{
		if (!_isDead) {
			RecycleEntity ();
		}
	}
		
	public void PlayShootSfx (int typeSfx)
	{
		switch (typeSfx) {
		case 1://Shoot Sfx:
			GameController.PlaySound ("sfxEnemyShoot");
			break;
		}
	}
	
	public void ResetAnimation (string animationName)
	{
		_animation = GetComponent<tk2dSpriteAnimator> ();
		_animation.Play (animationName);
		_animation.SetFrame (0);
		_animation.Stop ();
	}
	public void StartAppearAnimation (string animationName)
	{
		_animation = GetComponent<tk2dSpriteAnimator> ();
		_animation.Play (animationName);
		_onScreen = true;
	}

	#endregion
	#region Private Method
	protected IEnumerator Flashing ()
	{
		_sprite.color = Color.red;
		yield return new TTCoroutineManager.WaitForSeconds (0.05f);
		_sprite.color = Color.white;
		yield return new TTCoroutineManager.WaitForSeconds (0.05f);
		// Clearing the handle lets the next hit start a new flash.
		crFlashing = null;
	}

	public void RecycleEntity ()
	{
		// Marks the entity dead before it is recycled, so its pattern's shooting loops stop and
		// OnPathComplete or GetDamage do nothing further.
		_isDead = true;
		EventsManager.EnemyRemovedMethod (_type);
		iTween.Stop (gameObject);
		this.Recycle ();
	}

	#endregion

	protected virtual void FixedUpdate ()
	{
		if (GameController.IsPause) {
			PauseAnimation ();
		} else {
			CurrentState.OnCoroutineUpdate ();
		}
		
		if (!_onScreen) {
			// Marks the entity on screen once x lies strictly between -300 and 300; x = -299
			// qualifies, x = 300 does not. The flag is never cleared here.
			if (transform.position.x > -300) {
				if (transform.position.x < 300) {
					_onScreen = true;
				}
			}
		}
	}
	
	protected virtual void Update ()
	{
		CurrentState.OnUpdate ();
	}
	
	protected void PauseAnimation ()
	{
	
	}
	
	protected void ResumeAnimation ()
	{
	
	}
	
	public void StartShootCoroutine (IEnumerator shoot)
	{
		crShoot = TTCoroutineManager.StartCoroutine (shoot);
	}
	
	/// <summary>
	/// Only the coroutine stored by the last StartShootCoroutine call is destroyed.
	/// </summary>
	public void DestroyCoroutine ()
	{
		if (crShoot != null) {
			TTCoroutineManager.DestroyCoroutine (crShoot);
		}
	}
}
