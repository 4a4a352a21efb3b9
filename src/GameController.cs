/*
 * Runs the in-game loop: Awake loads enemy, boss, item and explosion prefabs from Resources, Start
 * turns them into object pools, and from then on the component reacts to EventsManager events to
 * change game state, drop items, count kills and coins, and run timed power-ups, dash and pegacorn
 * mode as coroutines. Most run state sits in static fields behind static properties, so other
 * classes read and write it without a reference, and Instance exposes the component set in Awake.
 * Timed effects run on TTCoroutineManager, which PauseGame pauses and several state changes
 * destroy wholesale, so any such coroutine can be cut off by a pause, a quit or a new run. Enemy
 * waves come from spawnEnemyPattern and the spawnEnemyType coroutines, which share
 * _enemySpawnCounter as the delay before the next wave and per-type live counts that cap wave
 * starts.
 */
using System.Collections;
using UnityEngine;
public class GameController : MonoBehaviour {
	#region Pre Global Variables
	/// <summary>
	/// Values are passed through EventsManager.ChangeGameState and reach
	/// HandleonChangeGameStateEvent, which stores the previous and current value; CheckInput also
	/// switches on the current value to decide where the Escape key leads.
	/// </summary>
	public enum GameState{
		TitleScreen,
		Start,
		InGame,
		SaveEndGame,
		EndGame,
		Settings,
		UpgradeMenu,
		Intro,
		Ending,
		Pause,
		Pegacorn,
		Credits,
		LeaderBoard,
		QuitGame,
		TutorialStart,
		Tutorial,
		Achievement,
		CharacterSelect
	}
	public enum enemyState{
		Idle,
		IdleShoot,
		Move,
		MoveShoot,
		MoveIn,
		MoveInCircle
	};
	/// <summary>
	/// The numbers are what the collect, remove-from-stage and end-of-duration events carry as
	/// plain ints, so renumbering a member changes which branch HandleonHeroCollectPowerUpEvent and
	/// HandleonPowerUpRemoveFromStage take for that item.
	/// </summary>
	public enum PowerUpType{
		PowerUp = 1,
		GogeHealth = 2,
		GemMagnet = 3,
		ShieldItem = 4
	};
	/// <summary>
	/// Both flags are static and start on; PlayMusic, PlaySound and PlaySoundPitch return without
	/// playing anything while the matching flag is false.
	/// </summary>
	private static bool _isMusicOn = true;
	private static bool _isSoundOn = true;
	
	/// <summary>
	/// When true, the next change to InGame is treated as a continue after death:
	/// HandleonChangeGameStateEvent destroys all TTCoroutineManager coroutines, calls
	/// Initialize(true) and then clears this flag so later InGame changes start or resume normally.
	/// </summary>
	public bool _useLife = false;

	#endregion

	#region Global Variable

	/// <summary>
	/// Compared against a roll of 0 to 100 in SpawnPowerUpNormal, where only a roll of 100 passes;
	/// HandleonSpawnPowerUpsEvent uses the same number as the goo ceiling.
	/// </summary>
	private const int _gooReq = 99;
	
	public static string _bannerAdUnitId = "YOUR_BANNER_AD_UNIT_ID";
	public static string _interstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	
	/// <summary>
	/// Set only by PauseGame and cleared by the InGame branch of HandleonChangeGameStateEvent and
	/// by PerformQuitGame; Update, OnDragging and PauseCoroutine all check it.
	/// </summary>
	private static bool _isPause;
	public static bool IsPegacornMode{
		get {return _pegacornMode;}
	}
	
	public static bool IsMusicOn{
		get {return _isMusicOn;}
		set {_isMusicOn =value;}
	}
	public static bool IsSoundOn{
		get {return _isSoundOn;}
		set {_isSoundOn =value;}
	}
	// Global Variables
	private static GameController _instance;
	/// <summary>
	/// HandleonChangeGameStateEvent writes both, copying the current value into the previous one
	/// before overwriting it, so PrevGameState always holds the state that was left.
	/// </summary>
	private static GameState _gameState;
	private static GameState _prevGameState;
	public bool GotMagnet{
		get {return _gotMagnet;}
		set {_gotMagnet =value;}
	}
	private bool _heroIsDead = false;
	
	public static bool BossFight{
		get {return _bossFight;}
		set {_bossFight =value;}
	}
	public static bool IntroPlayed{
		get {return _introPlayed;}
		set {_introPlayed = value;}
	}
	/// <summary>
	/// Starts at 1, is set back to 1 by ResetGameStats and ResetDistance, rises by one for each
	/// boss in PerformBossDeadExplotions, and picks both the stage music and the coin drop size.
	/// </summary>
	public static int _stage = 1;

	public static bool IsPause{
		get {return _isPause;}
	}

	public static GameController Instance{
		get {return _instance;}
	}
	public static int Stage{
		get {return _stage;}
		set {_stage =value;}
	}
	public int Coin{
		get {return _coin;}
	    set {_coin =value;}
	}
	
	public int CoinCollected{
		get {return _coinCollected;}
		set {_coinCollected = value;}
	}
	
	/// <summary>
	/// Shared scroll speed: the dash and pegacorn coroutines switch it between _normalSpeed,
	/// _dashSpeed and _pegacornSpeed, and updateCloudBackground scales its cloud movement by it.
	/// </summary>
	private static float _speed = 450f;
	public static float Speed{
		get {return _speed;}
		set {_speed =value;}
	}
	public static GameState CurrentGameState{
		get {return _gameState;}
		set {_gameState =value;}
	}
	
	public static GameState PrevGameState{
		get {return _prevGameState;}
		set {_prevGameState =value;}
	}
	
	/// <summary>
	/// Each spawn count works as an on-screen flag: the drop code spawns that item only while the
	/// count is 0 and raises it to 1, and HandleonPowerUpRemoveFromStage, or the end of the shield
	/// timer, sets it back to 0.
	/// </summary>
	public static int PowerUpSpawnCount{
		get {return _powerUpSpawnCount;}
		set {_powerUpSpawnCount = value;}
	}
	
	public static int MagnetUpSpawnCount{
		get {return _magnetUpSpawnCount;}
		set {_magnetUpSpawnCount = value;}
	}
	
	public static int ShieldUpSpawnCount{
		get {return _shieldUpSpawnCount;}
		set {_shieldUpSpawnCount = value;}
	}

	/// <summary>
	/// Run statistics reset to zero by ResetGameStats and handed to MissionManager and
	/// AchievementManager when a run is paused or saved; performPegacornMode raises the pegacorn
	/// count once per activation.
	/// </summary>
	public static int UsePegacornInGame{
		get {return _usePegacornInGame;}
		set {_usePegacornInGame = value;}
	}

	public static int EnemyDestroyed{
		get {return _enemyDestroyed;}
		set {_enemyDestroyed = value;}
	}
	
	public static int MeteorAvoidCounter{
		get {return _meteorAvoidCounter;}
		set {_meteorAvoidCounter = value;}
	}
	
	[HideInInspector]
	public GetItem getItemPrefab;
	
	/// <summary>
	/// Filled in Awake from Resources; initPoolPrefab makes a pool from each, and every
	/// ObjectPoolExtensions.Spawn call in this class uses one of them as its template.
	/// </summary>
	private EnemyTypeA enemyTypeAPrefab;
	private EnemyTypeB enemyTypeBPrefab;
	private EnemyTypeC enemyTypeCPrefab;
	private EnemyTypeD enemyTypeDPrefab;
	private EnemyTypeE enemyTypeEPrefab;
	private EnemyTypeF enemyTypeFPrefab;
	
	private BossFlyingCyclop boss1Prefab;
	private BossGiantCyclop boss2Prefab;
	private BossMetalFlyingCyclop boss3Prefab;
	
	private ExplotionClass explotionPrefab;
		
	private FlyingChest chestPrefab;
	
	/// <summary>
	/// Caps checked by the A, B and C wave coroutines, which skip a wave only when the live count
	/// is already greater than the cap. With _enemyTypeAMax 10 and a count of exactly 10,
	/// spawnEnemyTypeA still runs a wave of up to 8, so a count can end up well above its cap.
	/// </summary>
	private int _enemyTypeAMax = 10;
	private int _enemyTypeBMax = 9;
	private int _enemyTypeCMax = 20;
	private int _enemyTypeDMax = 1;
	private int _enemyTypeEMax = 3;
	private int _enemyTypeFMax = 10;
	
	/// <summary>
	/// Live counts per enemy type, raised in spawnEnemyType and lowered, never below zero, by
	/// HandleonEnemyRemovedEvent.
	/// </summary>
	private int _enemyTypeACount = 0;
	private int _enemyTypeBCount = 0;
	private int _enemyTypeCCount = 0;
	private int _enemyTypeDCount = 0;
	private int _enemyTypeECount = 0;
	private int _enemyTypeFCount = 0; 
	
	public int _enemyCount = 0;

	
	public GameObject _UIIntro;
	/// <summary>
	/// Seconds SpawnEnemy waits after each call to spawnEnemyPattern; the pattern and wave methods
	/// overwrite it, mostly with values from 0.2 to 10.
	/// </summary>
	public float _enemySpawnCounter = 0.02f;
	public float _enemySpawnCounterLimit = 2.02f;
	
	public tk2dCamera inGameCamera;
	public Camera inGameCameraCamera;
	public GameObject inGameContainer;
	
	public CoinClass coinPrefab;
	
	[HideInInspector]
	public GooItemClass gooPrefab;
	
	[HideInInspector]
	public PowerUpClass powerUpPrefab;
	
	[HideInInspector]
	public ShieldPwClass shieldPwPrefab;
	
	[HideInInspector]
	public MagnetPwClass magnetPwPrefab;
	
	float powerUpTimerCounter = 0;
	float powerUpTimeLimit = 5f;
	
	bool _gotPowerUp = false;
	bool _gotMagnet = false;
	bool _gotShield = false;
	
	public int _prevStage = 1;
	
	/// <summary>
	/// Selects the case in spawnEnemyPattern; ResetDistance sets it to 0, and any value other than
	/// 0 to 9 or 9999 falls through to SpawnRandomEnemyPattern.
	/// </summary>
	public int _stagePart = 1;
	public int _prevStagePart = 1;
	
	public Transform hero;
	
	public GameObject _transitionCloud;
	
	public Transform _transitionFolow;
	
	public Transform cloudBackground1;
	public Transform cloudBackground2;
	public Transform cloudBackground3;
	
	public Texture[] bgtexture;
	
	public Rigidbody2D heroBody;
	
	public float slideMagnitudeX = 0.0f;
	public float slideMagnitudeY = 0.0f;
	private Vector2 firstPressPos;
	private Vector2 currentSwipe;
	
	/// <summary>
	/// Written into PlayerInfo at SaveEndGame; _kill rises once per destroyed enemy in
	/// HandleonEnemyDestroyedEvent.
	/// </summary>
	int _kill = 0;
	int _combo = 0;
	
	bool _triggerCheckDistance = false;
	
	/// <summary>
	/// Two coin totals: _coin accumulates onto the saved gold loaded in Initialize, while
	/// _coinCollected counts only this run and is what the HUD and the end-of-run money use.
	/// </summary>
	private int _coin = 0;
	
	int _coinCollected = 0;
	
	private int _goo = 0;
	
	public int _life = 0;
	
	/// <summary>
	/// Index into pegacornDuration, loaded from PlayerInfo.pegacornDurationLevel; it has to stay
	/// between 0 and 6 for the lookup in performPegacornMode.
	/// </summary>
	public int _pegaCornDurationLvl = 0;

	/// <summary>
	/// Values written into the static _speed: 450 while flying normally, 5000 during a dash and
	/// 1000 in pegacorn mode.
	/// </summary>
	float _normalSpeed = 450;
	float _dashSpeed = 5000;
	float _pegacornSpeed = 1000;
	
	/// <summary>
	/// Escape lockout counted in milliseconds: Update subtracts 1000 per second, so the 300 set by
	/// ResetEscapeKey ignores Escape for about 0.3 s, and the starting 300 does the same right
	/// after load.
	/// </summary>
	float _escapeRestoreCounter = 300f;
	float _escapeRestoreDelay = 300f;
	
	#region Pegacorn
	private static bool _pegacornMode = false;
	/// <summary>
	/// Seconds of pegacorn mode per duration level 0 to 6; level 3 gives 8 s, and the mode lasts
	/// one second longer because the beam starts after a 1 s wait.
	/// </summary>
	float[] pegacornDuration = {5, 6, 7, 8, 9, 10, 12};

	#endregion	
	
	private static int _powerUpSpawnCount = 0;
	private static int _magnetUpSpawnCount = 0;
	private static int _shieldUpSpawnCount = 0;
	
	/// <summary>
	/// Same on-screen flag rule as the static spawn counts, but kept per instance and cleared only
	/// by HandleonPowerUpRemoveFromStage.
	/// </summary>
	private int _gooSpawnCount = 0;
	
	private static bool _bossFight = false;
	Vector3 lastBulletPos;
	Vector3 bulletPos;
	Vector2 dragStartPosition;
	Vector2 _dragNorm;
	
	private static bool _introPlayed = false;
	private static int _usePegacornInGame = 0;
	private static int _enemyDestroyed = 0;
	private static int _meteorAvoidCounter = 0;

	#endregion
	
	#region Init
	
	/// <summary>
	/// Unity calls Awake before Start, so the prefab fields are filled before initPoolPrefab pools
	/// them. If a Resources path does not resolve, Load returns null and the chained GetComponent
	/// throws, which stops Awake before the remaining prefabs are loaded.
	/// </summary>
	void Awake(){
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Caps deltaTime at 0.03 s, so after a stall the scrolling, the Escape lockout and other
		// per-frame timers advance by at most 0.03 s in one frame.
		Time.maximumDeltaTime = 0.03f;
		QualitySettings.vSyncCount = 0;
		// Static singleton; a second GameController that runs Awake replaces this reference.
		_instance = this;
		
		enemyTypeAPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeAPrefab").GetComponent<EnemyTypeA>();
		enemyTypeBPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeBPrefab").GetComponent<EnemyTypeB>();
		enemyTypeCPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeCPrefab").GetComponent<EnemyTypeC>();
		enemyTypeDPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeDPrefab").GetComponent<EnemyTypeD>();
		enemyTypeEPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeEPrefab").GetComponent<EnemyTypeE>();
		enemyTypeFPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeFPrefab").GetComponent<EnemyTypeF>();
		chestPrefab = Resources.Load<GameObject>("Assets/InGame/ChestPrefab").GetComponent<FlyingChest>();
		
		boss1Prefab = Resources.Load<GameObject>("Assets/InGame/Boss/Boss1Prefab").GetComponent<BossFlyingCyclop>();
		boss2Prefab = Resources.Load<GameObject>("Assets/InGame/Boss/Boss2Prefab").GetComponent<BossGiantCyclop>();
		boss3Prefab = Resources.Load<GameObject>("Assets/InGame/Boss/Boss3Prefab").GetComponent<BossMetalFlyingCyclop>();
		
		explotionPrefab = Resources.Load<GameObject>("Assets/InGame/Bullet/ExplotionPrefab").GetComponent<ExplotionClass>();
		
		getItemPrefab = Resources.Load<GameObject>("Assets/InGame/_Items/GetItemPrefab").GetComponent<GetItem>();
		gooPrefab = Resources.Load<GameObject>("Assets/InGame/_Items/GooItemPrefab").GetComponent<GooItemClass>();
		powerUpPrefab = Resources.Load<GameObject>("Assets/InGame/_Items/PowerUpPrefab").GetComponent<PowerUpClass>();
		shieldPwPrefab = Resources.Load<GameObject>("Assets/InGame/_Items/ShieldPrefab").GetComponent<ShieldPwClass>();
		magnetPwPrefab = Resources.Load<GameObject>("Assets/InGame/_Items/MagnetPrefab").GetComponent<MagnetPwClass>();
	}
	
	void FBOnInitComplete(){
		Debug.Log("facebok Init Complete");
	}
	
	/// <summary>
	/// Hides the transition cloud and the three pegacorn cloud layers, puts the game into the Intro
	/// state with TitleScreen as the previous state, and builds the pools last.
	/// </summary>
	void Start(){
		_transitionCloud.GetComponent<MeshRenderer>().enabled = false;
		cloudBackground1.gameObject.SetActive(false);
		cloudBackground2.gameObject.SetActive(false);
		cloudBackground3.gameObject.SetActive(false);
		
		// Both branches show the intro and enter the Intro state; only when introPlayed is already
		// nonzero does the else branch write 1 back and save.
		if (PlayerInfo.Instance.introPlayed == 0){
			_UIIntro.SetActive(true);
			EventsManager.ChangeGameState(GameState.Intro);
			_gameState = GameState.Intro;
			_prevGameState = GameState.TitleScreen;
		}
		else{
			_UIIntro.SetActive(true);
			EventsManager.ChangeGameState(GameState.Intro);
			_gameState = GameState.Intro;
			_prevGameState = GameState.TitleScreen;
			
			PlayerInfo.Instance.introPlayed = 1;
			PlayerInfo.Instance.SaveData();
		}
		
		// Must run after Awake has loaded the prefabs; every Spawn call for these types relies on
		// its pool existing.
		initPoolPrefab();
	}
	
	/// <summary>
	/// isResume false starts a fresh run, isResume true continues the current run after an extra
	/// life; HandleonChangeGameStateEvent picks which one when the game enters InGame.
	/// </summary>
	void Initialize(bool isResume = false){
		
		// Fresh run: stops every TTCoroutineManager coroutine, zeroes the run stats, reloads saved
		// player data into the local counters and sends the hero in.
		if (!isResume){
			UIHUD.Instance.ShowStageHUD();
			TTCoroutineManager.DestroyAllCoroutines();
					
			PlayStageMusic();
			ResetGameStats();
			_coinCollected = 0;
			
			//CHECK MISSION
			if (MissionManager.Instance.CheckMission() == 3){
				MissionManager.Instance.ResetMissionData();
			}
			EventsManager.UpdateUIMissionMethod();
			
			PlayerInfo.Instance.LoadData();
			_pegaCornDurationLvl = PlayerInfo.Instance.pegacornDurationLevel;
			_goo = PlayerInfo.Instance.unicornGoo;
			_coin = Mathf.RoundToInt(PlayerInfo.Instance.gold);
			_life = PlayerInfo.Instance.extraLife;
			
			EventsManager.UpdateGooHudMethod(_goo);
			// The coin HUD starts at 0 because it shows _coinCollected for this run, not the saved
			// gold held in _coin.
			EventsManager.UpdateCoinHudMethod(0);
			heroClass.Instance.StartHeroEntry();
			ResetDistance();
		}	
		else{
			// Resume keeps distance, stage and run stats; it reloads only the extra-life count,
			// puts the hero back at y -600 and clears the dead flag so dragging and spawning work
			// again.
			PlayerInfo.Instance.LoadData();
			_life = PlayerInfo.Instance.extraLife;
			
			hero.localPosition = new Vector3(0,-600,160);
			_heroIsDead = false;
			
			PlayStageMusic();
			
		}
	}
	#endregion
	
	#region Play Music
	
	public static void PlayMusic(string musicName){
		
		if (!_isMusicOn){
			return;
		}
		
		AudioController.PlayMusic(musicName);
		
	}
	public static void PlaySound(string soundName){
		
		if (!_isSoundOn){
			return;
		}
		
		AudioController.Play(soundName);
		
	}
	
	public static void PlaySoundPitch(string soundName, float pitch){
		if (!_isSoundOn){
			return;
		}
		
		AudioController.Play(soundName);
		
	}
	
	#endregion
	
	#region methode
	/// <summary>
	/// Called for a new run, after SaveEndGame and on quit. Sets the stage back to 1, zeroes kills,
	/// enemy counts and run statistics, clears boss and power-up flags, parks the hero at y -800,
	/// zeroes the distance, picks a random background stage and clears the distance HUD.
	/// </summary>
	public void ResetGameStats(){
		_stage = 1;
		_prevStagePart = _stage;
		_prevStage = _stage;
		_kill = 0;
		_combo = 0;
		
		_enemyTypeACount = 0;
		_enemyTypeBCount = 0;
		_enemyTypeCCount = 0;
		_enemyTypeDCount = 0;
		_enemyTypeECount = 0;
		_enemyTypeFCount = 0;
		
		_bossFight = false;
		_heroIsDead = false;
		
		_gotPowerUp = false;
		_gotMagnet = false;
		_gotShield = false;
		
		_usePegacornInGame = 0;
		
		_enemyDestroyed = 0;
		_meteorAvoidCounter = 0;
		
		_coinCollected = 0;
		
		hero.localPosition = new Vector3(0,-800,160);
		DistanceManager.Distance = 0;
		BackgroundManager.Instance.RandomStage();
		
		EventsManager.UpdateDistanceHudMethod(0);
		EventsManager.HidePowerUpIndicatorMethod(0);
	}
	#endregion
	
	/// <summary>
	/// Each subscription here is paired with an unsubscribe in OnDisable; a handler added to only
	/// one of them keeps the component attached to a static event after it is disabled.
	/// </summary>
	void OnEnable() {
		#region Add GestureHandler
			Gesture.onDraggingStartE += OnDragStart;
			Gesture.onDraggingE += OnDragging;
			Gesture.onDraggingEndE += OnDragEnd;
		#endregion
		
		#region add eventHandler
	
		EventsManager.onEnemyDestroyedEvent += HandleonEnemyDestroyedEvent;
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
		EventsManager.onHeroDeadEvent += HandleonHeroDeadEvent;
		EventsManager.onHeroCollectPowerUpEvent += HandleonHeroCollectPowerUpEvent;
		EventsManager.onHeroCollectCoinEvent += HandleonHeroCollectCoinEvent;
		
		EventsManager.onPowerUpRemoveFromStage += HandleonPowerUpRemoveFromStage;

		EventsManager.onChangePegacornMode += HandleonChangePegacornMode;
		EventsManager.onUseDashButtonEvent += HandleonUseDashButtonEvent;
		
		EventsManager.onUpdateBossDefeatedEvent += HandleonUpdateBossDefeatedEvent;
		EventsManager.onSpawnPowerUpsEvent += HandleonSpawnPowerUpsEvent;
		
		EventsManager.onHeroEnterScreenEvent += HandleonHeroEnterScreenEvent;
		
		EventsManager.onUpdateSpawnExplotionEvent +=HandleonUpdateSpawnExplotionEvent;
		EventsManager.onEnemyRemovedEvent += HandleonEnemyRemovedEvent;
		
		MoPubAndroidManager.onInterstitialLoadedEvent += onInterstitialLoadedEvent;

		#endregion

	}
	
	void OnDisable() {
		// always unsubscribe from events
			Gesture.onDraggingStartE -= OnDragStart;
			Gesture.onDraggingE -= OnDragging;
			Gesture.onDraggingEndE -= OnDragEnd;
		
		EventsManager.onEnemyDestroyedEvent -= HandleonEnemyDestroyedEvent;
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
		EventsManager.onHeroDeadEvent -= HandleonHeroDeadEvent;
	
		EventsManager.onHeroCollectPowerUpEvent -= HandleonHeroCollectPowerUpEvent;
		EventsManager.onHeroCollectCoinEvent -= HandleonHeroCollectCoinEvent;
		
		EventsManager.onPowerUpRemoveFromStage -= HandleonPowerUpRemoveFromStage;
		
		EventsManager.onChangePegacornMode -= HandleonChangePegacornMode;
		EventsManager.onUseDashButtonEvent -= HandleonUseDashButtonEvent;
		
		EventsManager.onUpdateBossDefeatedEvent -= HandleonUpdateBossDefeatedEvent;
		EventsManager.onSpawnPowerUpsEvent -= HandleonSpawnPowerUpsEvent;
		
		EventsManager.onHeroEnterScreenEvent -= HandleonHeroEnterScreenEvent;
		
		EventsManager.onUpdateSpawnExplotionEvent -=HandleonUpdateSpawnExplotionEvent;
		
		EventsManager.onEnemyRemovedEvent -= HandleonEnemyRemovedEvent;
		MoPubAndroidManager.onInterstitialLoadedEvent -= onInterstitialLoadedEvent;
	}
	
	/// <summary>
	/// Starts PauseCoroutine on this component and returns its handle, so a caller can yield on it
	/// to wait until the game is unpaused.
	/// </summary>
	public Coroutine _sync(){
		return StartCoroutine(PauseCoroutine());
	}
	
	/// <summary>
	/// Polls once per fixed step while paused, then waits for the end of the frame; when not paused
	/// it finishes after that single end-of-frame wait.
	/// </summary>
	public IEnumerator PauseCoroutine(){
		while (_isPause){
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForEndOfFrame();
	}
	
	#region Event Handlers
	
	/// <summary>
	/// Codes 1 to 6 stand for types A to F here, whereas spawnEnemyType numbers them 0 to 5.
	/// Clamping at zero keeps an extra removal report from driving a count negative, which would
	/// let the cap checks start more waves.
	/// </summary>
	private void HandleonEnemyRemovedEvent (int enemyType)
	{
		switch (enemyType){
			
			case (1):
			{
				_enemyTypeACount--;
				if (_enemyTypeACount < 0){
					_enemyTypeACount = 0;
				}
				break;
			}
			case (2):
			{
				_enemyTypeBCount--;
					if (_enemyTypeBCount < 0){
					_enemyTypeBCount = 0;
				}
				break;
			}
			case (3):
			{
				_enemyTypeCCount--;
					if (_enemyTypeCCount < 0){
					_enemyTypeCCount = 0;
				}
				break;
			}
			case (4):
			{
				_enemyTypeDCount--;
					if (_enemyTypeDCount < 0){
					_enemyTypeDCount = 0;
				}
				break;
			}
			case (5):
			{
				_enemyTypeECount--;
					if (_enemyTypeECount < 0){
					_enemyTypeECount = 0;
				}
				break;
			}
			case (6):
			{
				_enemyTypeFCount--;
					if (_enemyTypeFCount < 0){
						_enemyTypeFCount = 0;
					}
				break;
			}
		
		}
	}
	
	/// <summary>
	/// Only true does anything beyond storing the flag: it spends pegacorn resources through
	/// PlayerInfo.UsePegacorn, rereads goo for the HUD, makes the hero invincible and starts
	/// performPegacornMode. The false call comes from the end of performPegacornMode and from
	/// PerformQuitGame.
	/// </summary>
	void HandleonChangePegacornMode (bool value)
	{
		_pegacornMode = value;
		if (value){
			
			PlayerInfo.Instance.UsePegacorn();
			_goo = PlayerInfo.Instance.unicornGoo;
			heroClass.IsInvincible = true;
			EventsManager.UpdateGooHudMethod(_goo);
			TTCoroutineManager.StartCoroutine(performPegacornMode());
			
			PlaySound("sfxDashAnime");
			PlaySound("sfxMorphing");
			PlaySound("sfxLaserLvl1");
		} 
	}
	
	void HandleonHeroEnterScreenEvent (bool value)
	{
		if (!value){
			return;
		}
	}
	
	void HandleonUseDashButtonEvent (int type)
	{
		TTCoroutineManager.StartCoroutine(performDash(type));
		
	}
	
	/// <summary>
	/// Random.Range(1,4) with ints returns 1, 2 or 3, so each of the three voice lines has an equal
	/// chance; character 1 gets one set of lines and every other character the other set.
	/// </summary>
	private void HandleonHeroCollectPowerUpEvent (int powerUpType )
	{
		switch (powerUpType)
		{
			case ((int)PowerUpType.PowerUp):
			{
				TTCoroutineManager.StartCoroutine(SpawnPowerUpBullet());
				PlaySound("sfxPowerUp");
				int rndM = UnityEngine.Random.Range(1,4);
				if (PlayerInfo.Instance._characterSelected == 1)
				{
					if (rndM == 1){
						PlaySound("sfxPegacornPowerUpVersion1");
					}
					else if (rndM == 2){
						PlaySound("sfxPegacornPowerUpVersion2");
					}
					else
					{
						PlaySound("sfxScatterShot");
					}
				}
				else
				{
					if (rndM == 1){
						PlaySound("sfxPowerUpDaisy");
					}
					else if (rndM == 2){
						PlaySound("sfxScatterDaisy");
					}
					else
					{
						PlaySound("sfxScatterDaisy2");
					}
				}
				break;
			}
			case ((int)PowerUpType.GogeHealth):
			{
				// Goo is added and saved at once, so it stays even if the run ends abruptly; the
				// pegacorn button is shown whenever the new goo total is above zero.
				PlayerInfo.Instance.AddUnicornGoo(1);
				PlayerInfo.Instance.SaveData();
				_goo = PlayerInfo.Instance.unicornGoo;
				PlaySound("sfxGoo");
				if (PlayerInfo.Instance._characterSelected == 1)
				{
					PlaySound("sfxPegacornGOO");
				}
				else
				{
					PlaySound("sfxYeahDaisy");
				}
				EventsManager.UpdateGooHudMethod(_goo);
				
				if (_goo > 0)
				{
					EventsManager.ShowPegacornButtonMethod(true);
				}
				
				break;
			}
			case ((int)PowerUpType.GemMagnet):
			{
				TTCoroutineManager.StartCoroutine(PerformMagnetDuration());
				PlaySound("sfxPowerUp");
				if (PlayerInfo.Instance._characterSelected == 1)
				{
					PlaySound("sfxPegacornYeah");
				}
				else
				{
					PlaySound("sfxYeahDaisy");
				}
				break;
			}
			// The shield timer, not this handler, later clears _shieldUpSpawnCount and the hero's
			// shield and invincible flags.
			case ((int)PowerUpType.ShieldItem):
			{
				TTCoroutineManager.StartCoroutine(PerformShieldDuration());
				PlaySound("sfxPowerUp");
				if (PlayerInfo.Instance._characterSelected == 1)
				{
					PlaySound("sfxPegacornShield");
				}
				else
				{
					PlaySound("sfxShieldDaisy");
				}
				break;
			}
			default:
			{
				PlaySound("sfxItem");
				break;
			}
		}
	}
	
	#region IAP 

	/// <summary>
	/// The ad is shown only when the game is outside InGame, so an interstitial that finishes
	/// loading during play is not displayed then.
	/// </summary>
	private void onInterstitialLoadedEvent()
	{
		if (_gameState != GameState.InGame){
			MoPubAndroid.showInterstitalAd();
		}
		Debug.Log("onInterstitialLoadedEvent");

	}
	
	#endregion
	
	/// <summary>
	/// Spawns a pooled explosion at the given position with zero rotation.
	/// </summary>
	void HandleonUpdateSpawnExplotionEvent (Vector3 pos)
	{
		ObjectPoolExtensions.Spawn<ExplotionClass>(explotionPrefab, pos, Quaternion.Euler (new Vector3(0,0,0)));
	}
	
	/// <summary>
	/// Clears all three local power-up flags on every hero-dead event, whatever its value;
	/// _heroIsDead then ends the SpawnEnemy loop and blocks dragging.
	/// </summary>
	void HandleonHeroDeadEvent (bool isDead)
	{
		_gotMagnet = false;
		_gotPowerUp = false;
		_gotShield = false;
		_heroIsDead = isDead;
		
	}
	private void HandleonPowerUpRemoveFromStage (int type)
	{
		// Zeroing a count lets that item drop again.
		switch (type){
			case ((int)PowerUpType.PowerUp):
			{
				_powerUpSpawnCount = 0;
				break;
			}
			case ((int)PowerUpType.GogeHealth):
			{
				_gooSpawnCount = 0;
				break;
			}
			case ((int)PowerUpType.GemMagnet):
			{
				_magnetUpSpawnCount = 0;
				break;
			}
			case ((int)PowerUpType.ShieldItem):
			{
				_shieldUpSpawnCount = 0;
				break;
			}
		}
	}
	// Inputs Get 
	void OnDragStart (DragInfo dragInfo){
		
	}
	
	/// <summary>
	/// With doubleCoin active the incoming value is replaced by 2 rather than doubled, so a 1-coin
	/// pickup counts 2 and so would a 5-coin pickup. Both the running gold and the per-run count
	/// rise, and the HUD shows the per-run count.
	/// </summary>
	void HandleonHeroCollectCoinEvent (int value)
	{
		if (PlayerInfo.Instance.doubleCoin >= 1){
			value = 2;
		}
		
		_coin += value;
		_coinCollected += value;
		PlaySound("sfxItem");
		EventsManager.UpdateCoinHudMethod(_coinCollected);
	}
	
	/// <summary>
	/// Records the previous and current state at the bottom for every case that breaks; InGame and
	/// SaveEndGame return early, InGame after recording the states itself.
	/// </summary>
	void HandleonChangeGameStateEvent (GameState state)
	{
		switch (state){
			case (GameState.TitleScreen):
			{
				break;
			}
			case (GameState.InGame):
			{
				// Any counted in-app purchase hides the banner during play; otherwise hideBanner
				// is passed false.
				if (PlayerInfo.Instance._buyIapCounter > 0){
					MoPubAndroid.hideBanner(true);
				}
				else{
					MoPubAndroid.hideBanner(false);
				}

				 // The state is recorded before Initialize so code reached from Initialize already
				 // sees InGame.
				 _prevGameState= _gameState;
				_gameState = state;
				if (_useLife){
					
					TTCoroutineManager.DestroyAllCoroutines(); 
					Initialize(true);
					_useLife = false;
				}else {
				// Coming back from Pause skips Initialize and keeps the run; a fresh entry into
				// InGame while not paused starts a new one. Example: Pause then InGame with
				// _isPause true only resumes iTween and clears the pause flag.
				if (!_isPause) {
					
					Initialize(false);
				}
				}
				if (_isPause){
					iTween.Resume();
				}
				
				_isPause = false;
				
				return;
			}
			case (GameState.UpgradeMenu):
			{
				MoPubAndroid.hideBanner(true);
				break;
			}

			// Ends a run: stops coroutines and audio, copies distance, kills and combo into
			// PlayerInfo and adds this run's coins to the saved money before mission and
			// achievement counters are checked and saved.
			case (GameState.SaveEndGame):
			{
				TTCoroutineManager.DestroyAllCoroutines();
				AudioController.StopAll();
				PlayerInfo.Instance.distance  = Mathf.RoundToInt(DistanceManager.Distance);
				PlayerInfo.Instance.kill = _kill;
				PlayerInfo.Instance.combo = _combo;
				PlayerInfo.Instance.addMoney(_coinCollected);
				
				//MissionCheck
				MissionManager.Instance.MissionCheck(1,_coinCollected);
				MissionManager.Instance.MissionCheck(2,_coinCollected);
				MissionManager.Instance.MissionCheck(3,_enemyDestroyed);
				MissionManager.Instance.MissionCheck(5,(int)Mathf.Round(DistanceManager.Distance));
				MissionManager.Instance.MissionCheck(6,(int)Mathf.Round(DistanceManager.Distance));
				MissionManager.Instance.MissionCheck(7,_usePegacornInGame);
				MissionManager.Instance.MissionCheck(8,_meteorAvoidCounter);
				MissionManager.Instance.SaveMissionCounter();
				
				//AchievementCheck
				AchievementManager.Instance.AchievementCheck(2,_coinCollected);
				AchievementManager.Instance.AchievementCheck(4,0);
				AchievementManager.Instance.AchievementCheck(10,_meteorAvoidCounter);
				AchievementManager.Instance.AchievementCheck(12,_usePegacornInGame);
				AchievementManager.Instance.AchievementCheck(7,0);
				AchievementManager.Instance.AchievementCheck(9,0);
				AchievementManager.Instance.AchievementCheck(5,(int)Mathf.Round(DistanceManager.Distance));
				AchievementManager.Instance.AchievementCheck(6,(int)Mathf.Round(DistanceManager.Distance));
				AchievementManager.Instance.SaveAchievementCounter();
				GameOverScript.Instance.InitScore();
				
				// Must come after every check above has read the run values, because it zeroes
				// _coinCollected, _usePegacornInGame, _meteorAvoidCounter and the rest.
				ResetGameStats();
				EventsManager.ChangeGameState(GameState.EndGame);
				
				// Players with a counted purchase get no interstitial; everyone else gets a
				// request, a hidden banner and a show call.
				if (PlayerInfo.Instance._buyIapCounter > 0){
					
				}
				else{
					MoPubAndroid.requestInterstitalAd(_interstitialAdUnitId);
					MoPubAndroid.hideBanner(true);
					MoPubAndroid.showInterstitalAd();
				}
				
				// Returns early because the EndGame change above has already set the state.
				return;
			}
			case (GameState.EndGame):
			{
				break;
			}
			case (GameState.QuitGame):
			{
				// Quitting runs as a coroutine that clears the run and returns to the title
				// screen.
				TTCoroutineManager.StartCoroutine(PerformQuitGame());
				break;
			}
			
			case (GameState.Pause):
			{
				// Records mission progress so far when the game pauses.
				CheckMissionOnPause();
				break;
			}
			default:
			{
				break;
			}
		}
		 _prevGameState= _gameState;
		_gameState = state;
	}
	
	/// <summary>
	/// A subset of the SaveEndGame checks, using mission ids 1, 3, 5, 7 and 8 with the current run
	/// values, followed by a refresh of the mission UI.
	/// </summary>
	public void CheckMissionOnPause(){
		//MissionCheck
		MissionManager.Instance.MissionCheck(1,_coinCollected);
		MissionManager.Instance.MissionCheck(3,_enemyDestroyed);
		MissionManager.Instance.MissionCheck(5,(int)Mathf.Round(DistanceManager.Distance));
		MissionManager.Instance.MissionCheck(7,_usePegacornInGame);
		MissionManager.Instance.MissionCheck(8,_meteorAvoidCounter);
		EventsManager.UpdateUIMissionMethod();
	}
	
	void HandleonEnemyDestroyedEvent (Transform trn)
	{
		// Random.Range(0,101) with ints returns 0 to 100 inclusive; the kill is counted whether or
		// not anything drops.
		int rnd = UnityEngine.Random.Range(0,101);

		if (PlayerInfo.Instance.doublePowerUp > 0){
			//doublePowerUp
			SpawnPowerUpDouble(rnd, trn);
		}
		else{
			SpawnPowerUpNormal(rnd, trn);
		}
		
		_kill++;
	}
	
	/// <summary>
	/// Tried in order, so a roll that qualifies for an item blocked by its flag or hero state falls
	/// through to the next one. Goo needs 99 or 100 and fewer than 5 goo held, the power-up 97 to
	/// 100, the magnet 95 to 100, the shield 93 to 100; example: a roll of 96 with no magnet out
	/// and no coin magnet active drops a magnet. Anything else drops coins.
	/// </summary>
	void SpawnPowerUpDouble(int rnd, Transform trn){
		if ( rnd > 98 && _goo<5 && _gooSpawnCount ==0) {
			ObjectPoolExtensions.Spawn<GooItemClass>( gooPrefab, trn.position, trn.rotation);	
			_gooSpawnCount++;
		}
		else if ( rnd > 96 && _powerUpSpawnCount ==0 && !heroClass.IsFireSpreadPowerUp && !heroClass.PegacornMode) {
			ObjectPoolExtensions.Spawn<PowerUpClass>( powerUpPrefab, trn.position, trn.rotation);
			_powerUpSpawnCount ++;
		}
	
		else if ( rnd > 94 && _magnetUpSpawnCount ==0 && !heroClass.IsCoinMagnet) {
			ObjectPoolExtensions.Spawn<MagnetPwClass>( magnetPwPrefab, trn.position, trn.rotation);	
			_magnetUpSpawnCount ++;
			
		}
		else if ( rnd > 92 && _shieldUpSpawnCount ==0 && !heroClass.IsShield && !heroClass.PegacornMode) {
			ObjectPoolExtensions.Spawn<ShieldPwClass>( shieldPwPrefab, trn.position, trn.rotation);
			_shieldUpSpawnCount ++;
		}
		else {
			// Coin cap by stage: 10, 15, then 20 from stage 3 on; SpawnCoins turns a cap of 10
			// into 1 to 9 coins.
			switch (_stage){
				case (1):
				{
					SpawnCoins(trn,10);
					break;
				}
				case (2):
				{
					SpawnCoins(trn,15);
		
					break;
				}
				case (3):
				{
					SpawnCoins(trn,20);
					break;
				}
				default:
				{
					SpawnCoins(trn,20);
					break;
				}
				
			}
		
		}
	
	}
	
	/// <summary>
	/// Same order as SpawnPowerUpDouble with stricter rolls: goo only on 100, the power-up on 99 or
	/// 100, the magnet on 98 to 100, the shield on 97 to 100. Example: a roll of 99 while the
	/// spread power-up is active skips the power-up and drops a magnet if no magnet is out.
	/// </summary>
	void SpawnPowerUpNormal(int rnd, Transform trn){
		
		if ( rnd > _gooReq && _goo<5 && _gooSpawnCount ==0) {
			ObjectPoolExtensions.Spawn<GooItemClass>( gooPrefab, trn.position, trn.rotation);	
			_gooSpawnCount++;
		}
		else if ( rnd > 98 && _powerUpSpawnCount ==0 && !heroClass.IsFireSpreadPowerUp && !heroClass.PegacornMode) {
			ObjectPoolExtensions.Spawn<PowerUpClass>( powerUpPrefab, trn.position, trn.rotation);
			_powerUpSpawnCount ++;
		}
		
		else if ( rnd > 97 && _magnetUpSpawnCount ==0 && !heroClass.IsCoinMagnet) {
			ObjectPoolExtensions.Spawn<MagnetPwClass>( magnetPwPrefab, trn.position, trn.rotation);	
			_magnetUpSpawnCount ++;
			
		}
		else if ( rnd > 96 && _shieldUpSpawnCount ==0 && !heroClass.IsShield && !heroClass.PegacornMode) {
			ObjectPoolExtensions.Spawn<ShieldPwClass>( shieldPwPrefab, trn.position, trn.rotation);
			_shieldUpSpawnCount ++;

		}
		else {
			// Coin caps 5, 7, 9 and 11 from stage 4 on; stage 1 therefore drops 1 to 4 coins
			// without doubleCoin.
			switch (_stage){
				case (1):
				{
					SpawnCoins(trn,5);
					break;
				}
				case (2):
				{
					SpawnCoins(trn,7);
					
					break;
				}
				case (3):
				{
					SpawnCoins(trn,9);
					break;
				}
				default:
				{
					SpawnCoins(trn,11);
					break;
				}
				
			}
			
		}
		
	}
	
	/// <summary>
	/// Random.Range(0,100) returns 0 to 99, so rolls 51 to 99, 49 in 100, drop goo when the player
	/// holds fewer than 99 goo and none is on screen; every other case starts a coin fountain.
	/// </summary>
	void HandleonSpawnPowerUpsEvent (Transform trn){
		int rnd = UnityEngine.Random.Range(0,100);
		
		if ( rnd > 50 && _goo<_gooReq && _gooSpawnCount ==0) {
			ObjectPoolExtensions.Spawn<GooItemClass>( gooPrefab, trn.position, trn.rotation);	
			_gooSpawnCount++;
		}
		else {
			TTCoroutineManager.StartCoroutine(SpawnCoinsFountain(trn));
		}
	}

	/// <summary>
	/// The int overload of Random.Range excludes its upper bound: a cap of 20 gives 1 to 19 coins,
	/// or 5 to 24 with doubleCoin.
	/// </summary>
	void SpawnCoins(Transform trn, int maxCoin){
		int rndCoin = UnityEngine.Random.Range(1,maxCoin);
		if (PlayerInfo.Instance.doubleCoin > 0){
			rndCoin = UnityEngine.Random.Range(5,maxCoin+5);
		}
		
		// The offset is rolled once per call, so every coin of one drop spawns at the same point,
		// 20 to 60 units right of and above the source's local position, at z -7.
		float rndX = UnityEngine.Random.Range( 20f,60f);
		float rndY = UnityEngine.Random.Range( 20f,60f);
		for (int i = 0; i < rndCoin; i++){
			ObjectPoolExtensions.Spawn<CoinClass>( coinPrefab, trn.localPosition+new Vector3(rndX,rndY,-7), transform.localRotation );	
		}
	}

	/// <summary>
	/// Started with the component's own StartCoroutine rather than TTCoroutineManager.
	/// </summary>
	public void HandleonUpdateBossDefeatedEvent (Transform bossTransform)
	{
		StartCoroutine(PerformBossDeadExplotions(bossTransform));
		EventsManager.HideBossHealthBarMethod();
	}
	#endregion
	
	#region Gesture Delegates
	
    /// <summary>
    /// Converts a screen point through the in-game camera and forces z to -6, the depth used for
    /// type A enemies.
    /// </summary>
    private Vector3 CalculateNewPos(Vector3 dragDelta) {
    
        Vector3 newPos = inGameCameraCamera.ScreenToWorldPoint(new Vector3(dragDelta.x, dragDelta.y, 0));
		newPos.z = -6;
		
        return newPos;
    }
    
    /// <summary>
    /// Moves the hero by the drag delta only while the hero is alive, has entered the screen, the
    /// game is not paused and the state is InGame.
    /// </summary>
    void OnDragging( DragInfo dragInfo ){
		
		if (_heroIsDead || !heroClass.IsEnter || _isPause || _gameState != GameState.InGame){
			return;
		}
		
		// Each drag event is scaled by 1.2 and clamped to 55 units per axis, so a fast swipe of 60
		// becomes 72 and is cut to 55.
		float clampRange = 55;
		float deltaX =dragInfo.delta.x*1.2f;
		float deltaY = dragInfo.delta.y*1.2f;
		Vector3 tempPos = hero.position;
		
		if (deltaX > clampRange){
			deltaX =clampRange;
		}
		else if (deltaX < clampRange*-1){
			deltaX=clampRange*-1;
		}
		
		if (deltaY > clampRange){
			deltaY =clampRange;
		}
		else if (deltaY < clampRange*-1){
			deltaY=clampRange*-1;
		}

		tempPos.x += deltaX;
		tempPos.y += deltaY;
		
		// Keeps the hero between x -220 and 220 and between y -430 and 300.
		if (tempPos.x > 220){
			tempPos.x = 220;
		}
		else if (tempPos.x < -220){
			tempPos.x = -220;
		}
		
		if (tempPos.y > 300){
			tempPos.y = 300;
		} 
		else if (tempPos.y < -430){
			tempPos.y = -430;
		}
		
		// Lerp with t of 1 returns tempPos itself, so the hero snaps to the clamped position.
		hero.position = Vector3.Lerp(hero.position,tempPos, 1f);
	}
    /// <summary>
    /// Rescales a touch delta from the touch's own frame time to this frame's: a touch delta
    /// measured over 0.032 s in a 0.016 s frame is halved. A zero touch time gives NaN or infinity
    /// and falls back to a scale of 1.
    /// </summary>
    public static Vector2 FixTouchDelta(Touch aT) {
        float diffScale = Time.deltaTime / aT.deltaTime;
        if (float.IsNaN(diffScale) || float.IsInfinity(diffScale)) //if divide by 0
            diffScale = 1;
        return aT.deltaPosition * diffScale;
    }
	
    void OnDragEnd( DragInfo dragInfo ){
	}
	#endregion
	
	/// <summary>
	/// One pool per prefab; ObjectPoolExtensions.Spawn for a type expects its pool to exist, so a
	/// new spawnable prefab needs a line here too.
	/// </summary>
	void initPoolPrefab(){
		
		ObjectPoolExtensions.CreatePool<PowerUpClass>(powerUpPrefab);
		ObjectPoolExtensions.CreatePool<GooItemClass>(gooPrefab);
		ObjectPoolExtensions.CreatePool<ShieldPwClass>(shieldPwPrefab);
		ObjectPoolExtensions.CreatePool<MagnetPwClass>(magnetPwPrefab);
		
		ObjectPoolExtensions.CreatePool<CoinClass>(coinPrefab);
		ObjectPoolExtensions.CreatePool<GooItemClass>(gooPrefab);
		ObjectPoolExtensions.CreatePool<GetItem>(getItemPrefab);
		
		ObjectPoolExtensions.CreatePool<EnemyTypeA>(enemyTypeAPrefab);
		ObjectPoolExtensions.CreatePool<EnemyTypeB>(enemyTypeBPrefab);
		ObjectPoolExtensions.CreatePool<EnemyTypeC>(enemyTypeCPrefab);
		ObjectPoolExtensions.CreatePool<EnemyTypeD>(enemyTypeDPrefab);
		ObjectPoolExtensions.CreatePool<EnemyTypeE>(enemyTypeEPrefab);
		ObjectPoolExtensions.CreatePool<EnemyTypeF>(enemyTypeFPrefab);
		
		ObjectPoolExtensions.CreatePool<FlyingChest>(chestPrefab);
		
		ObjectPoolExtensions.CreatePool<BossFlyingCyclop>(boss1Prefab);
		ObjectPoolExtensions.CreatePool<BossGiantCyclop>(boss2Prefab);
		ObjectPoolExtensions.CreatePool<BossMetalFlyingCyclop>(boss3Prefab);
		
		ObjectPoolExtensions.CreatePool<ExplotionClass>(explotionPrefab);
	}
	
    /// <summary>
    /// CheckInput runs before the pause check so Escape and the D key still work while paused; the
    /// lockout timer and the cloud effects stop during a pause.
    /// </summary>
    void Update() {
		CheckInput();
		if (_isPause){
			return;
		}
		
		if (_escapeRestoreCounter > 0){
			// Counts down 1000 per second, so the 300 lockout ends after about 0.3 s and is then
			// pinned at 0.
			_escapeRestoreCounter -= 1000f*Time.deltaTime;
		}
		else{
			_escapeRestoreCounter = 0;
		}
		
		updateCloudBackground();
		UpdateTransitionCloud();

	}
	/// <summary>
	/// Ignored while already paused or before the hero has entered. The state change comes first so
	/// the Pause handler records mission progress, then TTCoroutineManager coroutines and iTween
	/// animations are frozen.
	/// </summary>
	public void PauseGame(){
		
		if (_isPause){
			return;
		}
		if (!heroClass.IsEnter){
			return;
		}
		EventsManager.ChangeGameState(GameState.Pause);
		TTCoroutineManager.PauseAllCoroutines();
		
		_isPause = true;
		iTween.Pause();
	}
	
	/// <summary>
	/// Restarts the Escape lockout at _escapeRestoreDelay, so another Escape within about 0.3 s is
	/// ignored.
	/// </summary>
	public void ResetEscapeKey(){
		_escapeRestoreCounter = _escapeRestoreDelay;
		Debug.Log ("ResetEscapeKey" + _escapeRestoreCounter);
	}
	
	void CheckInput(){
		
	// Holding D makes the hero die every frame it is held; this check runs before the Escape
	// lockout.
	if (Input.GetKey(KeyCode.D)){
		heroClass.Instance.Suicide();
	}

	if (_escapeRestoreCounter > 0){
		return;
	}
		
	// Acts on the key release; most back transitions restart the lockout so a second quick press
	// does not walk through several screens.
	if (Input.GetKeyUp(KeyCode.Escape)){

		switch (_gameState ){
			case (GameState.InGame):
			{
				if (heroClass.IsEnter){
					PauseGame();
				}
				break;
			}
			
			// Escape does nothing while paused; leaving the pause goes through other paths.
			case (GameState.Pause):
			{
				break;
			}
			
			case (GameState.TitleScreen):
			{
				UITitleScreen.Instance.ShowQuitFrame();
				break;
			}
			
			case (GameState.Ending):
			{
				ResetEscapeKey();
				EventsManager.ChangeGameState(GameState.Achievement);
				break;
			}
			
			case (GameState.CharacterSelect):
			{
				ResetEscapeKey();
				EventsManager.ChangeGameState(GameState.TitleScreen);
				break;
			}
			
			case (GameState.Credits):
			{
				ResetEscapeKey();
				EventsManager.ChangeGameState(GameState.TitleScreen);
				break;
			}
			case (GameState.Achievement):
			{
				ResetEscapeKey();
				EventsManager.ChangeGameState(GameState.TitleScreen);
				break;
			}
			case (GameState.Settings):
			{
				ResetEscapeKey();
				EventsManager.ChangeGameState(GameState.TitleScreen);
				break;
			}
			case (GameState.TutorialStart):
			{
				ResetEscapeKey();
				EventsManager.ChangeGameState(GameState.TitleScreen);
				break;
			}
			
			case (GameState.Tutorial):
			{
				ResetEscapeKey();
				EventsManager.ChangeGameState(GameState.Settings);
				break;
			}
			
			case (GameState.UpgradeMenu):
			{
				ResetEscapeKey();
				PlaySound("sfxButton");
			
				Debug.Log ("Back button Click ");
				
				// With the shop's scroll menu open, Escape returns to the title screen; otherwise
				// it switches back to scroll menu 0.
				if (UIShopMenu.Instance().scrollMenu.activeInHierarchy){
					EventsManager.ChangeGameState(GameState.TitleScreen);
					PlaySound("sfxMainMenu");
				}
				else{
					EventsManager.SwitchScrollMenuMethod(0);
				}
				break;
			}
			case (GameState.EndGame):
			{
				ResetEscapeKey();
			EventsManager.ChangeGameState(GameState.UpgradeMenu);
				break;
			}
			
			case (GameState.Intro):
			{
				// The intro can only be left with Escape once it has been played before; from
				// frame 5 on it goes to Achievement, before that to Settings.
				if (PlayerInfo.Instance.introPlayed >= 1){
					ResetEscapeKey();
					if (UIIntro.Instance.mv.currentFrame >= 5){
						EventsManager.ChangeGameState(GameState.Achievement);
					}
					else{
						EventsManager.ChangeGameState(GameState.Settings);
					}
				}
				break;
			}

			// Unlike the other back transitions this one does not restart the lockout.
			case (GameState.SaveEndGame):
			{
				EventsManager.ChangeGameState(GameState.UpgradeMenu);
				break;
			}
		}

	}

	}

	/// <summary>
	/// Setting _stagePart to 0 makes spawnEnemyPattern use its opening pattern at the start of a
	/// run.
	/// </summary>
	void ResetDistance( ) {
		DistanceManager.Instance.ResetDistance();
		_stage = 1;
		_stagePart = 0;
	}

	/// <summary>
	/// Only turns the renderer on; UpdateTransitionCloud does the positioning once _transitionFolow
	/// is set.
	/// </summary>
	void ShowTransitionCloud(){
		_transitionCloud.GetComponent<MeshRenderer>().enabled = true;
	}
	
	/// <summary>
	/// Keeps the cloud 400 units below the followed object at z -20; once that object drops below y
	/// -1100 the cloud stops following and is hidden. Update calls this only while not paused.
	/// </summary>
	void UpdateTransitionCloud(){
		if (!_transitionFolow){return;}
				
		_transitionCloud.transform.position = new Vector3(_transitionFolow.position.x, _transitionFolow.position.y-400, -20); 
		if (_transitionFolow.position.y < -1100){
			_transitionFolow = null;
			_transitionCloud.GetComponent<MeshRenderer>().enabled = false;
		}
	}
	
	#region   PlayStage
	/// <summary>
	/// The boss theme overrides the stage choice; stage 4 plays the main menu music and stages
	/// above 4 reuse level3.
	/// </summary>
	public void PlayStageMusic(){
		
		if (_bossFight) {
			PlayMusic("msxBossBattle");
			return;
		}
		
		switch (_stage){
			case (1):
			{
				PlayMusic("level1");
				break;
			}
			case (2):
			{
				PlayMusic("level2");
				break;
			}
			case (3):
			{
				PlayMusic("level3");
				break;
			}
			case (4):
			{
				PlayMusic("msxMainMenu");
				break;
			}
			default:
			{
				PlayMusic("level3");
				break;
			}
		}
	}
	#endregion

	/// <summary>
	/// Scrolls the three pegacorn cloud layers downward only while pegacorn mode is on.
	/// </summary>
	void updateCloudBackground(){
		
		if (!_pegacornMode) {return;}
		//Moving the background
		
		float translationBc = _speed * -2 * Time.deltaTime;
		
		Vector3 cloudBackgroundPos1 = cloudBackground1.position;
		Vector3 cloudBackgroundPos2 = cloudBackground2.position;
		Vector3 cloudBackgroundPos3 = cloudBackground3.position;
		cloudBackgroundPos1.y += translationBc;
		cloudBackgroundPos2.y += translationBc;
		cloudBackgroundPos3.y += translationBc;
		
		// A layer that has dropped below -1280 is placed 1280 above the next one, in the order 1
		// after 2, 2 after 3, 3 after 1, keeping the three tiles in a loop; the Translate calls
		// below then move all three by the same step.
		if (cloudBackgroundPos1.y < -1280){
			cloudBackgroundPos1.y = cloudBackgroundPos2.y+1280;
			cloudBackground1.position = cloudBackgroundPos1;
		}
		if (cloudBackgroundPos2.y < -1280){
			cloudBackgroundPos2.y = cloudBackgroundPos3.y+1280;
			cloudBackground2.position = cloudBackgroundPos2;
		}
		if (cloudBackgroundPos3.y < -1280){
			cloudBackgroundPos3.y = cloudBackgroundPos1.y+1280;
			cloudBackground3.position = cloudBackgroundPos3;
		}

		cloudBackground1.Translate(new Vector3(0,translationBc,0));
		cloudBackground2.Translate(new Vector3(0,translationBc,0));
		cloudBackground3.Translate(new Vector3(0,translationBc,0));
	}
	
	#region Function
	
	#region Coroutine Handling

	/// <summary>
	/// Runs 5 + 2 × powerUpDurationLevel seconds, 9 s at level 2; the counter drops before each
	/// wait, so indicator 3 shows 8 down to 0 before it is hidden.
	/// </summary>
	IEnumerator SpawnPowerUpBullet(){
		heroClass.IsFireSpreadPowerUp = true;
		int timeLeft = 5 + PlayerInfo.Instance.powerUpDurationLevel*2;
		while (timeLeft > 0){
			timeLeft--;
			EventsManager.UpdatePowerUpIndicatorMethod(3, timeLeft);
			yield return new TTCoroutineManager.WaitForSeconds(1.0f);
			
		}
		EventsManager.HidePowerUpIndicatorMethod(3);
		heroClass.IsFireSpreadPowerUp = false;
		
	}
	/// <summary>
	/// Same timing as SpawnPowerUpBullet, reported on indicator 1 while the hero's coin magnet flag
	/// is set.
	/// </summary>
	IEnumerator PerformMagnetDuration(){
		
		heroClass.IsCoinMagnet = true;
		int timeLeft = 5 + PlayerInfo.Instance.powerUpDurationLevel*2;
		while (timeLeft > 0){
			timeLeft--;
			EventsManager.UpdatePowerUpIndicatorMethod(1, timeLeft);
			yield return new TTCoroutineManager.WaitForSeconds(1.0f);
		}
		EventsManager.HidePowerUpIndicatorMethod(1);
		heroClass.IsCoinMagnet = false;
	}
	
	/// <summary>
	/// Same timing on indicator 2; at the end it raises the end-of-duration event for ShieldItem,
	/// drops invincibility and the shield and clears _shieldUpSpawnCount so another shield can
	/// drop.
	/// </summary>
	IEnumerator PerformShieldDuration(){
		
		heroClass.IsShield = true;
		heroClass.IsInvincible = true;
		int timeLeft = 5 + PlayerInfo.Instance.powerUpDurationLevel*2;
		while (timeLeft > 0){
			timeLeft--;
			EventsManager.UpdatePowerUpIndicatorMethod(2, timeLeft);
			yield return new TTCoroutineManager.WaitForSeconds(1.0f);
			
		}
		
		EventsManager.HidePowerUpIndicatorMethod(2);
		EventsManager.EndPowerUpDuratioMethod((int)PowerUpType.ShieldItem);
		heroClass.IsInvincible = false;
		_shieldUpSpawnCount = 0;
		heroClass.IsShield = false;
		yield return new TTCoroutineManager.WaitForSeconds(0f);
		
	}
	
	/// <summary>
	/// Keeps calling spawnEnemyPattern until the hero dies, skipping the call during a dash but
	/// still waiting _enemySpawnCounter seconds each round.
	/// </summary>
	IEnumerator SpawnEnemy(){
		while (!_heroIsDead){
			
			if (heroClass.IsDash) {
			}
			else {
				spawnEnemyPattern();
			}
			
			yield return new TTCoroutineManager.WaitForSeconds(_enemySpawnCounter);
		}
		
		yield return new TTCoroutineManager.WaitForSeconds(0.1f);
	}
	
	/// <summary>
	/// Picks waves by _stagePart and sets the delay; the B, C and F wave coroutines also write
	/// _enemySpawnCounter, so the delay SpawnEnemy waits next depends on which of these writes
	/// comes last.
	/// </summary>
	private void spawnEnemyPattern(){
		
		switch (_stagePart){
			case (0):{
				// Random.Range(0,3) gives 0, 1 or 2, so C, A and F each open a run one time in
				// three.
				int rnd = UnityEngine.Random.Range(0,3);
				if (rnd == 0){
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeC());
					_enemySpawnCounter = 2.5f;

				}
				else if (rnd == 1){
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeA());
					_enemySpawnCounter = 3.5f;
					
				}
				else {
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeF());
					_enemySpawnCounter = 2.5f;

				}
				break;
			}
			
			case (1):{
				int randCase = UnityEngine.Random.Range(0, 2);
				
				if (randCase == 0){
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeA());
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeF());
				}
				else{
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				}
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (2):{
				int randCase = UnityEngine.Random.Range(0, 2);
				
				if (randCase == 0){
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeA());
				}
				else{
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				}
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (3):{
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
				
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (4):{
				
				int randCase = UnityEngine.Random.Range(0, 2);
				
				if (randCase == 0){
				
					_enemySpawnCounter = 2.5f;
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeB());
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
				}
				else{
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
					
				}
				
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (5):{
				
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeB());
				
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (6):{
				
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeA());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
				
				_enemySpawnCounter = 3f;
				
				break;
			}
			
			case (7):{
				int randCase = UnityEngine.Random.Range(0, 3);
				
				if (randCase == 0){
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeB());
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
					_enemySpawnCounter = 2.5f;
				}
				else if (randCase == 1){
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
					_enemySpawnCounter = 2.5f;
					
				}
				else if (randCase == 2){
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeA());
					_enemySpawnCounter = 2.5f;
					
				}
				
				break;
			}
			
			case (8):{
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeD());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
				
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (9):{
			
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeA());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			// Spawns nothing and only sets a 2.5 s delay.
			case (9999):{
				
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			default:{
				SpawnRandomEnemyPattern();
				break;
			}
		}
			
	}
	/// <summary>
	/// Random.Range(0,10) gives patterns 0 to 9 with equal chance.
	/// </summary>
	private void SpawnRandomEnemyPattern(){
		int pattern = UnityEngine.Random.Range(0, 10);
		switch (pattern){
			
			case (0):{
				int randCase = UnityEngine.Random.Range(0, 2);
				
				if (randCase == 0){
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
					
				}
				else{
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeA());
				}
				
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (1):{
				int randCase = UnityEngine.Random.Range(0, 2);
				
				if (randCase == 0){
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeA());
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
				}
				else{
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				}
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (2):{
				int randCase = UnityEngine.Random.Range(0, 2);
				
				if (randCase == 0){
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeA());
				}
				else{
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				}
				// This case leaves _enemySpawnCounter at whatever was written last.
				break;
			}
			
			case (3):{
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
				
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (4):{
				
				int randCase = UnityEngine.Random.Range(0, 2);
				
				if (randCase == 0){
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeB());
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
					_enemySpawnCounter = 4f;
				}
				else{
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
					_enemySpawnCounter = 2.5f;
					
				}
				
				break;
			}
			
			case (5):{
				
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeB());
				
				_enemySpawnCounter = 4f;
				break;
			}
			
			case (6):{
				
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeA());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
				
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (7):{
				int randCase = UnityEngine.Random.Range(0, 3);
				
				if (randCase == 0){
					_enemySpawnCounter = 4f;
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeB());
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
					
				}
				else if (randCase == 1){
					TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
					_enemySpawnCounter = 2.5f;
					
				}
				else if (randCase == 2){
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeA());
					_enemySpawnCounter = 2.5f;
					
				}
				
				break;
			}
			
			case (8):{
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeD());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
				
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (9):{
				
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeA());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeC());
				TTCoroutineManager.StartCoroutine( spawnEnemyTypeF());
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			case (9999):{
				
				_enemySpawnCounter = 2.5f;
				break;
			}
			
			default:{
				break;
			}
		}
		
	}
	
	/// <summary>
	/// Spawns one pooled enemy; nothing spawns during a boss fight or once the distance reaches
	/// 1950, since 2000 minus the distance is then 50 or less. Example: at 1960 the gap is 40 and
	/// the call returns; at 500 it is 1500 and the enemy spawns. Type 4 spawns and counts nothing.
	/// </summary>
	private void spawnEnemyType(int type, float xpos, float ypos, int moveType = 0, int lv = 1){
		
		if (2000 - DistanceManager.Distance <= 50 || _bossFight){
			return;
		}
		
		switch (type){
			
			case (0):{
				_enemyTypeACount ++;
				
				// Type A spawns at z -6, the others at z -4; A and B also receive the move type
				// and a level.
				EnemyTypeA a = ObjectPoolExtensions.Spawn<EnemyTypeA>(enemyTypeAPrefab,new Vector3(xpos,ypos,-6), transform.localRotation);
				a.UpdateMoveType(moveType);
				a.SetParameter(lv);
				break;
			}
			
			case (1):{
				_enemyTypeBCount ++;
				
				EnemyTypeB b = ObjectPoolExtensions.Spawn<EnemyTypeB>(enemyTypeBPrefab,new Vector3(xpos,ypos,-4), transform.localRotation);
				b.UpdateMoveType(moveType);
				b.SetParameter(lv);
				break;
			}
			
			case (2):{
				_enemyTypeCCount ++;
				ObjectPoolExtensions.Spawn<EnemyTypeC>(enemyTypeCPrefab,new Vector3(xpos,ypos,-4), transform.localRotation);
				break;
			}
			
			case (3):{
				_enemyTypeDCount ++;
				
				EnemyTypeD d = ObjectPoolExtensions.Spawn<EnemyTypeD>(enemyTypeDPrefab,new Vector3(xpos,ypos,-4), transform.localRotation);
				d.UpdateMoveType(moveType);
				break;
			}
			
			case (4):{
				break;
			}
			
			case (5):{
				_enemyTypeFCount ++;

				// Type F appears 100 to 200 units above the given y, which spawnEnemyTypeF passes
				// as the hero's position.
				float rndY = UnityEngine.Random.Range(100f, 200f);
				
				ObjectPoolExtensions.Spawn<EnemyTypeF>(enemyTypeFPrefab,new Vector3(xpos,ypos+rndY,-4), transform.localRotation);
				
				break;
			}
			
			// The chest uses the same distance and boss guards but is not counted in any enemy
			// total.
			case (9999):{
				FlyingChest chest = ObjectPoolExtensions.Spawn<FlyingChest>(chestPrefab, new Vector3(xpos,ypos,-6), transform.localRotation);
					chest.UpdateMoveType(moveType);
				break;
			}
		}
	}
	
	/// <summary>
	/// Picks a side at random: from x -500 with move type 0 or from x 500 with move type 1, both at
	/// y 328.
	/// </summary>
	private void spawnFlyingChest(){
		int side = UnityEngine.Random.Range(0, 2);
		
		if (side == 0){
			spawnEnemyType(9999, -500, 328, 0, 1);
		}
		else{
			spawnEnemyType(9999, 500, 328, 1, 1);
		}
	}
	
	/// <summary>
	/// One type A wave at a level of 1 to 3 for the whole wave, one enemy every 0.5 s: four from
	/// the left or right, eight from the top with move type 2 or 3, three from each side, or four
	/// from the top. Five of the six cases start a type C row afterwards.
	/// </summary>
	IEnumerator spawnEnemyTypeA(){
		int rnd = UnityEngine.Random.Range(0,6);
		int rndLv = UnityEngine.Random.Range(1,4);
		int i = 0;
		
		if (_enemyTypeACount > _enemyTypeAMax){
			yield return new TTCoroutineManager.WaitForSeconds(0.01f);	
		}
		else {
			switch (rnd){
				case (0):{
					i = 0;
					while(i < 4){
						spawnEnemyType(0,-500,328,0,rndLv);
						yield return new TTCoroutineManager.WaitForSeconds(0.5f);
						i++;
					}
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeC());
					break;
				}
				
				case (1):{
					i = 0;
					while(i < 4){
						spawnEnemyType(0,500,328,1,rndLv);
						yield return new TTCoroutineManager.WaitForSeconds(0.5f);
						i++;
					}
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeC());
					break;
				}
				
				case (2):{
					i = 0;
					while(i < 8){
						spawnEnemyType(0,0,450,2,rndLv);
						yield return new TTCoroutineManager.WaitForSeconds(0.5f);
						i++;
					}
					break;
				}
				
				case (3):{
					i = 0;
					while(i < 8){
						spawnEnemyType(0,0,450,3,rndLv);
						yield return new TTCoroutineManager.WaitForSeconds(0.5f);
						i++;
					}
					break;
				}

				case (4):{

						i = 0;
						while(i < 3){
							spawnEnemyType(0,-500,328,0,rndLv);
							yield return new TTCoroutineManager.WaitForSeconds(0.5f);
							i++;
						}
						
						i = 0;
						while(i < 3){
							spawnEnemyType(0,500,328,1,rndLv);
							yield return new TTCoroutineManager.WaitForSeconds(0.5f);
							i++;
						}
					break;
				}
				
				case (5):{
					
					i = 0;
					while(i < 4){
						spawnEnemyType(0,0,450,2,rndLv);
						yield return new TTCoroutineManager.WaitForSeconds(0.5f);
						i++;
					}
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeC());
					break;
				}
				
				default:{
					i = 0;
					while(i < 4){
						spawnEnemyType(0,0,450,3,rndLv);
						yield return new TTCoroutineManager.WaitForSeconds(0.5f);
						i++;
					}
					TTCoroutineManager.StartCoroutine(spawnEnemyTypeC());
					break;
				}
			}
		} 
		Debug.Log ("_enemyTypeACount "+_enemyTypeACount);
	}
	
	/// <summary>
	/// Sets a 10 s delay, then sends four type B enemies from x -600 at 0.5 s intervals, pauses 2.5
	/// s and sends four from x 600; the final 1.5 s wait runs even when the cap check skipped the
	/// wave.
	/// </summary>
	IEnumerator spawnEnemyTypeB(){
		int rndLv = UnityEngine.Random.Range(1,4);
		_enemySpawnCounter = 10f;
		
		if (_enemyTypeBCount > _enemyTypeBMax){
			yield return new TTCoroutineManager.WaitForSeconds(0.01f);	
		}
		else {
			spawnEnemyType(1,-600,0,0,rndLv);
			yield return new TTCoroutineManager.WaitForSeconds(0.5f);
			spawnEnemyType(1,-600,0,0,rndLv);
			yield return new TTCoroutineManager.WaitForSeconds(0.5f);
			spawnEnemyType(1,-600,0,0,rndLv);
			yield return new TTCoroutineManager.WaitForSeconds(0.5f);
			spawnEnemyType(1,-600,0,0,rndLv);
			yield return new TTCoroutineManager.WaitForSeconds(2.5f);
			
			spawnEnemyType(1,600,0,1,rndLv);
			yield return new TTCoroutineManager.WaitForSeconds(0.5f);
			spawnEnemyType(1,600,0,1,rndLv);
			yield return new TTCoroutineManager.WaitForSeconds(0.5f);
			spawnEnemyType(1,600,0,1,rndLv);
			yield return new TTCoroutineManager.WaitForSeconds(0.5f);
			spawnEnemyType(1,600,0,1,rndLv);
		} 

		yield return new TTCoroutineManager.WaitForSeconds(1.5f);	
		
	}

	/// <summary>
	/// With the hero below y -400 nothing spawns and the delay drops to 0.2 s so the next round
	/// comes quickly; otherwise one type F spawns above the hero, and after 3 to 4.5 s the delay is
	/// set to 3.
	/// </summary>
	IEnumerator spawnEnemyTypeF(){
		
		if (hero.position.y < -400){
			_enemySpawnCounter = 0.2f;
		}
		else {
			_enemySpawnCounter = 5f;
			
			float spawnCounter = 0;
			int rndSpw = UnityEngine.Random.Range(1,3);
	
			float rnd = 0;
			rnd = UnityEngine.Random.Range(3f,4.5f);
			
			spawnEnemyType(5, hero.position.x, hero.position.y);
			spawnCounter +=rnd;
			
			yield return new TTCoroutineManager.WaitForSeconds(rnd);
			
			_enemySpawnCounter = 3f;
		}
	}
	
	/// <summary>
	/// Drops one row of four or five type C enemies at y 800, placed at x positions among -200,
	/// -100, 0, 100 and 200, and sets a 3 s delay.
	/// </summary>
	IEnumerator spawnEnemyTypeC(){
		int rnd = UnityEngine.Random.Range(0,6);
		_enemySpawnCounter = 3f;
		Debug.Log ("_enemyTypeCCount Count  " +_enemyTypeCCount);
		
		if (_enemyTypeCCount > _enemyTypeCMax){
			yield return new TTCoroutineManager.WaitForSeconds(0.01f);	
		}
		else {
			switch (rnd){
				case (0):{
					spawnEnemyType(2,-100,800);
					spawnEnemyType(2,-200,800);
					spawnEnemyType(2,100,800);
					spawnEnemyType(2,200,800);
					_enemySpawnCounter = 3f;
					break;
				}
				
				case (1):{
					spawnEnemyType(2,0,800);
					spawnEnemyType(2,-200,800);
					spawnEnemyType(2,100,800);
					spawnEnemyType(2,200,800);
					break;
				}
				
				case (2):{
					spawnEnemyType(2,0,800);
					spawnEnemyType(2,-100,800);
					spawnEnemyType(2,100,800);
					spawnEnemyType(2,200,800);
					_enemySpawnCounter = 3f;
					break;
				}
				
				case (3):{
					spawnEnemyType(2,0,800);
					spawnEnemyType(2,-100,800);
					spawnEnemyType(2,-200,800);
					spawnEnemyType(2,200,800);
					_enemySpawnCounter = 3f;
					break;
				}
				
				case (4):{
					spawnEnemyType(2,0,800);
					spawnEnemyType(2,-100,800);
					spawnEnemyType(2,-200,800);
					spawnEnemyType(2,200,800);
					
					_enemySpawnCounter = 3f;
					break;
				}
				
				case (5):{
					spawnEnemyType(2,-100,800);
					spawnEnemyType(2,-200,800);
					spawnEnemyType(2,0,800);
					spawnEnemyType(2,100,800);
					spawnEnemyType(2,200,800);
					_enemySpawnCounter = 3f;
					break;
				}
			}
		} 
		
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);	
	}
	
	#region DAsh

	/// <summary>
	/// Speeds the scroll to _dashSpeed with the hero invincible until the distance has grown by 100
	/// × type for types 1 to 3, or 500 × type for any other value; example: type 2 ends at +200,
	/// type 4 at +2000. The loop polls every 0.01 s.
	/// </summary>
	IEnumerator performDash(int type){
		heroClass.IsInvincible = true;
		heroClass.IsDash = true;
		_speed = _dashSpeed;
		
		float dash = DistanceManager.Distance + 500*type;
		
		switch (type){
			case (1):{
				dash = DistanceManager.Distance + 100;
				break;
			}
			
			case (2):{
				dash = DistanceManager.Distance + 200;
				break;
			}
			case (3):{
				dash = DistanceManager.Distance + 300;
				break;
			}
		}

		PlaySound("sfxDashAnime");
		PlaySound("sfxDash");
		PlaySound("sfxDashAmbi");
		TTCoroutineManager.StartCoroutine(zoomOutCamera());
		
		while(DistanceManager.Distance < dash){
			yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		}
		
		TTCoroutineManager.StartCoroutine(zoomInCamera());
		heroClass.IsInvincible = false;
		heroClass.IsDash = false;
		_speed = _normalSpeed;
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);	
		
	}
	
	/// <summary>
	/// Switches to pegacorn speed, counts the use, zooms out and fades the clouds in; after 1 s it
	/// fires the beam and widens the coin collider, then waits the duration for the current level.
	/// The end reverses all of it, gives the hero invincibility through startInvincible and raises
	/// the pegacorn-off event.
	/// </summary>
	IEnumerator performPegacornMode(){
		
		_speed = _pegacornSpeed;
		_usePegacornInGame++;
		
		AchievementManager.Instance.AchievementCheck(11, 0);
		
		TTCoroutineManager.StartCoroutine(cloudFadeIn());
		TTCoroutineManager.StartCoroutine(zoomOutCamera());
		yield return new TTCoroutineManager.WaitForSeconds(1.0f);
		BulletManager.Instance.ShootPegacornBeam();
		heroClass.Instance.SetPegacornCoinColliderRadius();
		yield return new TTCoroutineManager.WaitForSeconds(pegacornDuration[_pegaCornDurationLvl]);
		
		TTCoroutineManager.StartCoroutine(zoomInCamera());
		TTCoroutineManager.StartCoroutine(cloudFadeOut());
		heroClass.Instance.ResetCoinColliderRadius();
		heroClass.Instance.startInvincible();
		PlaySound("sfxTransformBack");
		EventsManager.UpdateChangePegacornMode(false);
		heroClass.IsDash = false;
		_speed = _normalSpeed;
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);		
		AudioController.Stop("sfxLaserLvl1");
	
	}
	
	/// <summary>
	/// Both fades switch the layers at once; the short wait only makes them coroutines.
	/// </summary>
	IEnumerator cloudFadeIn(){
		
		cloudBackground1.gameObject.SetActive(true);
		cloudBackground2.gameObject.SetActive(true);
		cloudBackground3.gameObject.SetActive(true);
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
	}
	IEnumerator cloudFadeOut(){
		cloudBackground1.gameObject.SetActive(false);
		cloudBackground2.gameObject.SetActive(false);
		cloudBackground3.gameObject.SetActive(false);
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
	}
	
	IEnumerator cloudOff(){
		cloudBackground1.gameObject.SetActive(false);
		cloudBackground2.gameObject.SetActive(false);
		cloudBackground3.gameObject.SetActive(false);
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
	}
	
	/// <summary>
	/// Lowers ZoomFactor by 0.01 every 0.01 s until it reaches 0.8, about 20 steps from 1, then
	/// idles 1.5 s; zoomInCamera does the reverse up to 1.
	/// </summary>
	IEnumerator zoomOutCamera(){
		
		while (inGameCamera.ZoomFactor > 0.8f){
			inGameCamera.ZoomFactor -= 0.01f;
			yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		}
		
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
	}
	
	IEnumerator zoomInCamera(){
		
		while (inGameCamera.ZoomFactor < 1f){
			inGameCamera.ZoomFactor += 0.01f;
			yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		}
		
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
	}
		
	/// <summary>
	/// Two type D enemies from below at y -700, the second 2.5 s after the first and from the other
	/// side.
	/// </summary>
	IEnumerator spawnEnemyTypeD(){
		
		spawnEnemyType(3,-300, -700, 0, 1);
		yield return new TTCoroutineManager.WaitForSeconds(2.5f);
		spawnEnemyType(3,300, -700, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);	
		
	}
	#endregion
	
	#region UI Method
	
	/// <summary>
	/// Unpauses, destroys every TTCoroutineManager coroutine, resets run stats, restores camera,
	/// clouds and speed, turns pegacorn mode off and goes back to the title screen.
	/// </summary>
	IEnumerator PerformQuitGame(){
		
		_isPause = false;
		
		TTCoroutineManager.DestroyAllCoroutines();
		ResetGameStats();
		TTCoroutineManager.StartCoroutine(zoomInCamera());
		TTCoroutineManager.StartCoroutine(cloudFadeOut());
		
		EventsManager.UpdateChangePegacornMode(false);
		heroClass.IsDash = false;
		_speed = _normalSpeed;
		EventsManager.ChangeGameState(GameState.TitleScreen);	
		yield return new TTCoroutineManager.WaitForSeconds(0f);	
		
	}
	
	#endregion
	
	/// <summary>
	/// Raises the stage first, then spawns 15 explosions with a coin drop each, 0.2 to 0.6 s apart,
	/// within -50 to 49 units of the boss. Afterwards it ends the boss fight, sends a flying chest
	/// and, 5 s later, moves the distance target to the next stage, restarts the music and starts
	/// the cloud transition.
	/// </summary>
	IEnumerator PerformBossDeadExplotions(Transform bossTransform){
		_stage ++;
		int rnd = UnityEngine.Random.Range(1,3);
		if (PlayerInfo.Instance._characterSelected == 1){
			if (rnd == 1){
				PlaySound("sfxPegacornIWon");
			}
			else{
				PlaySound("sfxPegacornYeah");
			}
		}
		else{
			if (rnd == 1){
				PlaySound("sfxWonDaisy");

			}
			else{
				PlaySound("sfxIDidItDaisy");
			}
		}
		int explotionCount = 0;
		while (explotionCount < 15){
			SpawnCoins(bossTransform, 20);
			float xrnd 	 = UnityEngine.Random.Range(-50, 50);
			float yrnd 	 = UnityEngine.Random.Range(-50, 50);
			float rndDelay = UnityEngine.Random.Range(0.2f, 0.6f);
			ObjectPoolExtensions.Spawn<ExplotionClass>(explotionPrefab, bossTransform.position+new Vector3(xrnd, yrnd, 0));
			explotionCount ++;
			PlaySound("sfxEnemyDestroy");
			// These waits use Unity's WaitForSeconds because the coroutine runs on this component,
			// not on TTCoroutineManager.
			yield return new WaitForSeconds(rndDelay);
		}
		_bossFight = false;
		spawnFlyingChest();
		
		yield return new WaitForSeconds(5);
		DistanceManager.Instance.CalculateNextStageDistanceProgress();
		PlayStageMusic();

		BackgroundManager.Instance.SpawnCloudTrantition();
	}
	
	/// <summary>
	/// Eight bursts of coins and explosions 0.2 to 0.6 s apart; explosions use the position taken
	/// at the start, while SpawnCoins reads the transform's local position on each burst.
	/// </summary>
	IEnumerator SpawnCoinsFountain(Transform trn){
		int explotionCount = 0;
		Vector3 pos = trn.position;
		while (explotionCount < 8){
			SpawnCoins(trn, 20);
			float xrnd 	 = UnityEngine.Random.Range(-50, 50);
			float yrnd 	 = UnityEngine.Random.Range(-50, 50);
			float rndDelay = UnityEngine.Random.Range(0.2f, 0.6f);
			ObjectPoolExtensions.Spawn<ExplotionClass>(explotionPrefab, pos+new Vector3(xrnd, yrnd, 0));
			explotionCount ++;
			yield return new TTCoroutineManager.WaitForSeconds(rndDelay);
		}
	}
	
	#endregion
	
	#endregion
}
