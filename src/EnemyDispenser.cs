/*
 * Drives enemy, meteor and boss spawning for a run. Start loads each prefab from Resources and
 * creates pools for them. StartEnemyDispenser then picks a random row of the phase table and
 * launches SpawnEnemy, a coroutine that ticks once a second and, every few unpaused ticks, calls
 * spawnEnemyPattern. That call passes through SpawnEasyPatternEnemies to SpawnAllEnemy, which
 * rolls a pattern bounded by the player's upgrade levels and stage. Each pattern starts coroutines
 * that call SpawnEnemyType at timed intervals, and that method routes to a per-type spawner unless
 * the distance manager reports a safe region. The phase state and counters behind the static
 * properties are shared by every instance and outlive it, and SpawnBoss is reached from outside
 * through Instance().
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyDispenser : MonoBehaviour {

	#region Prefabs
	/// <summary>
	/// Base-type components taken from prefabs loaded in Start.
	/// </summary>
	private EnemyTypeA enemyTypeAPrefab;
	private EnemyTypeB enemyTypeBPrefab;
	private EnemyTypeC enemyTypeCPrefab;
	private EnemyTypeD enemyTypeDPrefab;
	private EnemyTypeE enemyTypeEPrefab;
	private EnemyTypeF enemyTypeFPrefab;


	/// <summary>
	/// Tiered prefabs per enemy family, numbered 1 to 3; the SpawnEnemyTypeA to D methods pick
	/// among them by their lvl argument.
	/// </summary>
	private EnemyA1 _enemyTypeA1Prefab;
	private EnemyA2 _enemyTypeA2Prefab;
	private EnemyA3 _enemyTypeA3Prefab;

	private EnemyB1 _enemyTypeB1Prefab;
	private EnemyB2 _enemyTypeB2Prefab;
	private EnemyB3 _enemyTypeB3Prefab;

	private EnemyC1 _enemyTypeC1Prefab;
	private EnemyC2 _enemyTypeC2Prefab;
	private EnemyC3 _enemyTypeC3Prefab;

	private EnemyD1 _enemyTypeD1Prefab;
	private EnemyD2 _enemyTypeD2Prefab;
	private EnemyD3 _enemyTypeD3Prefab;

	private EnemyE1 _enemyTypeE1Prefab;
	private EnemyE2 _enemyTypeE2Prefab;
	private EnemyE3 _enemyTypeE3Prefab;

	/// <summary>
	/// Meteor prefab used by SpawnMeteor; the two explosion prefabs are handed out through
	/// GetEnemyExplotion and GetBossExplotion.
	/// </summary>
	private MeteorObstacle _meteorPrefab;
	private EnemyExplotion _enemyExplotion;
	private BossExplotion _bossExplotion;


	/// <summary>
	/// Boss prefabs used by SpawnBoss and SpawnRandomBoss, all placed at y 800.
	/// </summary>
	private BossFlyingCyclop boss1Prefab;
	private BossGiantCyclop boss2Prefab;
	private BossMetalFlyingCyclop boss3Prefab;

	#endregion

	/// <summary>
	/// Set in Awake; with several dispensers, Instance() returns the one whose Awake ran last.
	/// </summary>
	private static EnemyDispenser _instance;
	private EnemyDispenser.SpawnDelegate dlSpawnDelegate;
	private ArrayList _easyPatternList;

	/// <summary>
	/// Value the countdown returns to after each spawn attempt; with one tick per second this gives
	/// an attempt every 4 unpaused seconds.
	/// </summary>
	private float _spawnCounterLimit = 4f;
	/// <summary>
	/// Counts down by one per unpaused tick in SpawnEnemy; the Pause handler also puts it back to
	/// 4.
	/// </summary>
	private float _spawnCounter = 4f;

	/// <summary>
	/// Static backing field for EnemySpawnCounter, so its value is shared by all instances and
	/// survives scene reloads.
	/// </summary>
	private static float _enemySpawnCounter = 4f;

	#region enemy wave
	/// <summary>
	/// Five rows of three phase codes. RandomPhasePattern picks a row, _currentEnemyPhase picks a
	/// column, and the code found there (1 to 3) chooses a case in spawnEnemyPattern. Example: row
	/// 3 with column 1 gives 3.
	/// </summary>
	private static int[][] _enemyPhasePattern  = new int[][]{
		//phase 1/easy    2/medium      3/hard
		new int[]{ 1		, 2			, 1},
		new int[]{ 1		, 2			, 2},
		new int[]{ 2		, 1			, 3},
		new int[]{ 1		, 3			, 1}, 
		new int[]{ 1		, 2			, 3}, 
	};

	/// <summary>
	/// Column index into the chosen row, so only 0 to 2 are valid; RandomPhasePattern sets it to 1,
	/// the second column.
	/// </summary>
	private static int _currentEnemyPhase = 1;
	/// <summary>
	/// Row index into _enemyPhasePattern, valid from 0 to 4.
	/// </summary>
	private static int _currentEnemyPhasePattern = 1;
	#endregion 

	// Use this for initialization
	void Awake()
	{
		// Done in Awake so the reference is set before any scene object's Start can ask Instance()
		// for it.
		_instance=this;
	}
	
	/// <summary>
	/// Loads each prefab by its path and takes the component of the matching type. A missing asset
	/// makes Load return null, the GetComponent call then throws, and the rest of Start is skipped.
	/// Spawner methods read these fields, so they must not run before Start has finished.
	/// </summary>
	void Start () 
	{
		//load prefabs
		enemyTypeAPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeAPrefab").GetComponent<EnemyTypeA>();
		enemyTypeBPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeBPrefab").GetComponent<EnemyTypeB>();
		enemyTypeCPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeCPrefab").GetComponent<EnemyTypeC>();
		enemyTypeDPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeDPrefab").GetComponent<EnemyTypeD>();
		enemyTypeEPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeEPrefab").GetComponent<EnemyTypeE>();
		enemyTypeFPrefab = Resources.Load<GameObject>("Assets/InGame/EnemyTypeFPrefab").GetComponent<EnemyTypeF>();

		_enemyTypeA1Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyA1Prefab").GetComponent<EnemyA1>();
		_enemyTypeA2Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyA2Prefab").GetComponent<EnemyA2>();
		_enemyTypeA3Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyA3Prefab").GetComponent<EnemyA3>();

		_enemyTypeB1Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyB1Prefab").GetComponent<EnemyB1>();
		_enemyTypeB2Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyB2Prefab").GetComponent<EnemyB2>();
		_enemyTypeB3Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyB3Prefab").GetComponent<EnemyB3>();

		_enemyTypeC1Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyC1Prefab").GetComponent<EnemyC1>();
		_enemyTypeC2Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyC2Prefab").GetComponent<EnemyC2>();
		_enemyTypeC3Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyC3Prefab").GetComponent<EnemyC3>();

		_enemyTypeD1Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyD1Prefab").GetComponent<EnemyD1>();
		_enemyTypeD2Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyD2Prefab").GetComponent<EnemyD2>();
		_enemyTypeD3Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyD3Prefab").GetComponent<EnemyD3>();

		_enemyTypeE1Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyE1Prefab").GetComponent<EnemyE1>();
		_enemyTypeE2Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyE2Prefab").GetComponent<EnemyE2>();
		_enemyTypeE3Prefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyE3Prefab").GetComponent<EnemyE3>();

		_meteorPrefab = Resources.Load<GameObject>("Assets/InGame/_Enemy/MeteorPrefab").GetComponent<MeteorObstacle>();

		_enemyExplotion = Resources.Load<GameObject>("Assets/InGame/_Enemy/EnemyExplotionPrefab").GetComponent<EnemyExplotion>();
		_bossExplotion = Resources.Load<GameObject>("Assets/InGame/_Enemy/BossExplotionPrefab").GetComponent<BossExplotion>();

		boss1Prefab   = Resources.Load<GameObject>("Assets/InGame/Boss/Boss1Prefab").GetComponent<BossFlyingCyclop>();
		boss2Prefab   = Resources.Load<GameObject>("Assets/InGame/Boss/Boss2Prefab").GetComponent<BossGiantCyclop>();
		boss3Prefab   = Resources.Load<GameObject>("Assets/InGame/Boss/Boss3Prefab").GetComponent<BossMetalFlyingCyclop>();



		//init pool
		enemyTypeBPrefab.CreatePool();
		enemyTypeCPrefab.CreatePool();
		enemyTypeDPrefab.CreatePool();
		enemyTypeEPrefab.CreatePool();
		enemyTypeFPrefab.CreatePool();

		_enemyTypeA1Prefab.CreatePool();
		_enemyTypeA2Prefab.CreatePool();
		_enemyTypeA3Prefab.CreatePool();
		
		_enemyTypeB1Prefab.CreatePool();
		_enemyTypeB2Prefab.CreatePool();
		_enemyTypeB3Prefab.CreatePool();
		
		_enemyTypeC1Prefab.CreatePool();
		_enemyTypeC2Prefab.CreatePool();
		_enemyTypeC3Prefab.CreatePool();

		_enemyTypeD1Prefab.CreatePool();
		_enemyTypeD2Prefab.CreatePool();
		_enemyTypeD3Prefab.CreatePool();

		_enemyTypeE1Prefab.CreatePool();
		_enemyTypeE2Prefab.CreatePool();
		_enemyTypeE3Prefab.CreatePool();

		// Explosion prefabs are pooled alongside the enemies and reached by other code through
		// GetEnemyExplotion and GetBossExplotion.
		_enemyExplotion.CreatePool();
		_bossExplotion.CreatePool();

		boss1Prefab.CreatePool();
		boss2Prefab.CreatePool();
		boss3Prefab.CreatePool();
	
	}
	
	/// <summary>
	/// Returns the component registered in Awake, or null if no dispenser has woken yet.
	/// </summary>
	public static EnemyDispenser Instance()
	{
		return _instance;
	}

	/// <summary>
	/// Subscribes to the static game-state event while enabled. OnDisable removes the same handler,
	/// so a disabled dispenser stops receiving it; keeping the pair symmetric avoids duplicate
	/// calls after re-enabling.
	/// </summary>
	void OnEnable()
	{
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}

	void OnDisable()
	{
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;

	}

	/// <summary>
	/// Only Pause is handled: the countdown goes back to 4, so after resuming a full interval
	/// passes before the next spawn attempt. Every other state has no effect.
	/// </summary>
	void HandleonChangeGameStateEvent (GameController.GameState state)
	{
		switch(state)
		{
			case GameController.GameState.Pause:
				_spawnCounter = 4f;
				break;
		}
	}

	/// <summary>
	/// Ticks once per second until the hero dies. Each unpaused tick takes 1 off the counter; at 0
	/// or below a pattern is spawned unless the hero is dashing. Trace from 4: ticks leave 3, 2, 1,
	/// then 0 triggers the first attempt, and later attempts come every fourth unpaused tick.
	/// Patterns run as separate coroutines, so one that lasts longer than the interval overlaps the
	/// next.
	/// </summary>
	IEnumerator SpawnEnemy()
	{

		while(!heroClass.IsDead){
			if(!GameController.IsPause)
				_spawnCounter -= 1f;

			if(_spawnCounter <= 0){
				//spawn enemy
				if(!heroClass.IsDash)
					spawnEnemyPattern ();
				// The reset also happens when a dash skipped the spawn, so a dash drops that wave
				// instead of delaying it.
				_spawnCounter = _spawnCounterLimit;

			}


			yield return new TTCoroutineManager.WaitForSeconds(1f);
		}//end while

		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		
	}

	private void spawnEnemyPattern()
	{
		// Reads the phase code for the current row and column; an index set out of range through
		// the static properties throws here. All three codes lead to SpawnEasyPatternEnemies.
		int phase = _enemyPhasePattern[_currentEnemyPhasePattern][_currentEnemyPhase];
		
		switch(phase)
		{
			case 1 :
				SpawnEasyPatternEnemies ();
				break;
			
			case 2 :
				SpawnEasyPatternEnemies ();
				break;

			case 3 :
				SpawnEasyPatternEnemies ();
				break;
		}
	}

	/// <summary>
	/// Starts a run by picking a new random row and then launching SpawnEnemy through
	/// TTCoroutineManager. Each call starts another loop, and two loops would both decrement the
	/// same _spawnCounter.
	/// </summary>
	public void StartEnemyDispenser()
	{
		//random pattern 
		RandomPhasePattern ();

		TTCoroutineManager.StartCoroutine(SpawnEnemy());

	}


	/// <summary>
	/// With integer bounds, Random.Range excludes the maximum, so rows 0 to 4 each have equal odds,
	/// and the column is reset to 1. Example: a roll of 2 makes spawnEnemyPattern read
	/// _enemyPhasePattern[2][1], which is 1.
	/// </summary>
	public void RandomPhasePattern()
	{
		//random pattern 
		_currentEnemyPhasePattern = Random.Range(0,_enemyPhasePattern.Length);
		_currentEnemyPhase = 1;
	}

	#region properties
	public static float EnemySpawnCounter
	{
		get { return _enemySpawnCounter; }
		set { _enemySpawnCounter = value; }
	}

	/// <summary>
	/// Returns the table itself, not a copy, so a caller that writes into it changes what
	/// spawnEnemyPattern reads.
	/// </summary>
	public static int[][] EnemyPhasePattern
	{
		get {return _enemyPhasePattern;}
	}

	/// <summary>
	/// The setter accepts any int; values outside 0 to 2 make the next spawnEnemyPattern call
	/// throw.
	/// </summary>
	public static int CurrentEnemyPhase
	{
		get { return _currentEnemyPhase; }
		set { _currentEnemyPhase = value; }
	}

	/// <summary>
	/// Same rule with the range 0 to 4; RandomPhasePattern overwrites it on each
	/// StartEnemyDispenser call.
	/// </summary>
	public static int CurrentEnemyPhasePattern
	{
		get { return _currentEnemyPhasePattern; }
		set { _currentEnemyPhasePattern = value; }
	}

	#region explotion spawner
	/// <summary>
	/// Returns the explosion prefab loaded in Start, or null before Start has run.
	/// </summary>
	public EnemyExplotion GetEnemyExplotion
	{
		get { return _enemyExplotion;}
	}

	public BossExplotion GetBossExplotion
	{
		get { return _bossExplotion;}
	}
	#endregion


	#endregion


	#region level 1 enemy / easy
	/// <summary>
	/// Single path from spawnEnemyPattern into the level-scaled pattern roll in SpawnAllEnemy.
	/// </summary>
	private void SpawnEasyPatternEnemies()
	{
		SpawnAllEnemy ();
	}

	/// <summary>
	/// Makes two independent coin flips with Random.Range(1,3), which yields 1 or 2. A 1 on the
	/// meteor flip also starts SpawnMeteorPattern, whose meteors land at random spots. The enemy
	/// flip picks either a type A or type B line-up, chosen by a further coin flip, or a burst of
	/// level 1 type C. Meteors and enemies can run at the same time.
	/// </summary>
	private void SpawnEasyEnemiesPatternA()
	{
		int randEnemyType = Random.Range(1,3);

		int randMeteor = Random.Range(1,3);
		if(randMeteor == 1){
			Debug.Log("SAMBEL 888888888888888888888888888888888888888888888888888888888800000");
			TTCoroutineManager.StartCoroutine(SpawnMeteorPattern());
		}

		switch(randEnemyType)
		{
			case 1:
				int unit = Random.Range(1,3);
				Debug.Log("BIJI ============================================================================================00000");
				if(unit == 1)
					TTCoroutineManager.StartCoroutine(spawnEnemyA1());
				else
					TTCoroutineManager.StartCoroutine(spawnEnemyB1a());
				break;

			case 2:
				Debug.Log("koplak(*&@(#&@!&(#@#(&@(#@&*(#&(@!)#&)@!&#)(!@*&#(*!@&#(*@!&#)@!(*#&@!()*&#@(*#&)(@*#&!@(*#&@(*!");
				TTCoroutineManager.StartCoroutine(spawnEnemyC1());
				break;
		}
	}

	/// <summary>
	/// Same enemy choice as pattern A, but with the b line-ups, whose move types are 2 and 3
	/// instead of 0 and 1, a level 2 type C burst, and no meteor roll.
	/// </summary>
	private void SpawnEasyEnemiesPatternB()
	{

		int randEnemyType = Random.Range(1,3);
		switch(randEnemyType)
		{
			case 1:
				int unit = Random.Range(1,3);
				if(unit == 1)
					TTCoroutineManager.StartCoroutine(spawnEnemyA1b());
				else
					TTCoroutineManager.StartCoroutine(spawnEnemyB1b());
				break;
			
			case 2:
				TTCoroutineManager.StartCoroutine(spawnEnemyC2());
				break;
		}
	}

	/// <summary>
	/// Offers level 2 type A or B line-ups or a mixed type C burst, with a coin flip for
	/// SpawnMeteorPatternB, whose meteors can drop above the hero.
	/// </summary>
	private void SpawnEasyEnemiesPatternC()
	{
		int randEnemyType = Random.Range(1,3);

		int randMeteor = Random.Range(1,3);
		if(randMeteor == 1)
			TTCoroutineManager.StartCoroutine(SpawnMeteorPatternB());

		switch(randEnemyType)
		{
			case 1:
				int unit = Random.Range(1,3);
				if(unit == 1)
					TTCoroutineManager.StartCoroutine(spawnEnemyA2());
				else
					TTCoroutineManager.StartCoroutine(spawnEnemyB2());
				break;
			
			case 2:
				TTCoroutineManager.StartCoroutine(spawnEnemyC3());
				break;
		}
	}

	/// <summary>
	/// Like SpawnEasyEnemiesPatternC, except the type A branch uses spawnEnemyA2b with move types 2
	/// and 3.
	/// </summary>
	private void SpawnMediumEnemiesPatternA()
	{
		int randEnemyType = Random.Range(1,3);

		int randMeteor = Random.Range(1,3);
		if(randMeteor == 1)
			TTCoroutineManager.StartCoroutine(SpawnMeteorPatternB());

		switch(randEnemyType)
		{
			case 1:
				int unit = Random.Range(1,3);
				if(unit == 1)
					TTCoroutineManager.StartCoroutine(spawnEnemyA2b());
				else
					TTCoroutineManager.StartCoroutine(spawnEnemyB2());
				break;
			
			case 2:
				TTCoroutineManager.StartCoroutine(spawnEnemyC3());
				break;
		}
	}

	/// <summary>
	/// No meteor roll; the type A branch is level 3 and the type B branch is spawnEnemyB2b.
	/// </summary>
	private void SpawnMediumEnemiesPatternB()
	{
		int randEnemyType = Random.Range(1,3);
		switch(randEnemyType)
		{
			case 1:
				int unit = Random.Range(1,3);
				if(unit == 1)
					TTCoroutineManager.StartCoroutine(spawnEnemyA3());
				else
					TTCoroutineManager.StartCoroutine(spawnEnemyB2b());
				break;
			
			case 2:
				TTCoroutineManager.StartCoroutine(spawnEnemyC3());
				break;
		}
	}

	/// <summary>
	/// Uses level 3 on both the type A and type B branches, with a meteor coin flip.
	/// </summary>
	private void SpawnMediumEnemiesPatternC()
	{
		int randEnemyType = Random.Range(1,3);

		int randMeteor = Random.Range(1,3);
		if(randMeteor == 1)
			TTCoroutineManager.StartCoroutine(SpawnMeteorPatternB());

		switch(randEnemyType)
		{
			case 1:
				int unit = Random.Range(1,3);
				if(unit == 1)
					TTCoroutineManager.StartCoroutine(spawnEnemyA3());
				else
					TTCoroutineManager.StartCoroutine(spawnEnemyB3());
				break;
			
			case 2:
				TTCoroutineManager.StartCoroutine(spawnEnemyC3());
				break;
		}
	}

	/// <summary>
	/// Reached by a roll of 7 in SpawnAllEnemy; its A branch is spawnEnemyD1, which mixes type D
	/// with level 1 type A.
	/// </summary>
	private void SpawnEasyEnemiesPatternD()
	{
		int randEnemyType = Random.Range(1,3);

		int randMeteor = Random.Range(1,3);
		if(randMeteor == 1)
			TTCoroutineManager.StartCoroutine(SpawnMeteorPatternB());

		switch(randEnemyType)
		{
			case 1:
				int unit = Random.Range(1,3);
				if(unit == 1)
					TTCoroutineManager.StartCoroutine(spawnEnemyD1());
				else
					TTCoroutineManager.StartCoroutine(spawnEnemyB3());
				break;
			
			case 2:
				TTCoroutineManager.StartCoroutine(spawnEnemyC3());
				break;
		}
	}

	/// <summary>
	/// Its type A branch is the denser spawnEnemyHardA1, with four type A enemies per move type.
	/// </summary>
	private void SpawnHardEnemiesPatternA()
	{
		int randEnemyType = Random.Range(1,3);

		int randMeteor = Random.Range(1,3);
		if(randMeteor == 1)
			TTCoroutineManager.StartCoroutine(SpawnMeteorPatternB());

		switch(randEnemyType)
		{
			case 1:
				int unit = Random.Range(1,3);
				if(unit == 1)
					TTCoroutineManager.StartCoroutine(spawnEnemyHardA1());
				else
					TTCoroutineManager.StartCoroutine(spawnEnemyB2());
				break;
			
			case 2:
				TTCoroutineManager.StartCoroutine(spawnEnemyC3());
				break;
		}
	}
	
	/// <summary>
	/// No meteor roll; the type B branch is spawnEnemyHardB1a, eight level 1 type B enemies at
	/// half-second gaps.
	/// </summary>
	private void SpawnHardEnemiesPatternB()
	{
		int randEnemyType = Random.Range(1,3);
		switch(randEnemyType)
		{
			case 1:
				int unit = Random.Range(1,3);
				if(unit == 1)
					TTCoroutineManager.StartCoroutine(spawnEnemyA3());
				else
					TTCoroutineManager.StartCoroutine(spawnEnemyHardB1a());
				break;
			
			case 2:
				TTCoroutineManager.StartCoroutine(spawnEnemyC3());
				break;
		}
	}
	
	/// <summary>
	/// Both the type A and type B branches are the dense variants with move types 2 and 3, plus a
	/// meteor coin flip.
	/// </summary>
	private void SpawnHardEnemiesPatternC()
	{
		int randEnemyType = Random.Range(1,3);

		int randMeteor = Random.Range(1,3);
		if(randMeteor == 1)
			TTCoroutineManager.StartCoroutine(SpawnMeteorPatternB());

		switch(randEnemyType)
		{
			case 1:
				int unit = Random.Range(1,3);
				if(unit == 1)
					TTCoroutineManager.StartCoroutine(spawnEnemyHardA1b());
				else
					TTCoroutineManager.StartCoroutine(spawnEnemyHardB1b());
				break;
			
			case 2:
				TTCoroutineManager.StartCoroutine(spawnEnemyC3());
				break;
		}
	}


	#region spawn enemy
	/// <summary>
	/// Routing point for every timed spawn: types 1 to 4 select the A, B, C or D spawner and 8 a
	/// meteor, with lvl and moveType passed on; posX and posY matter only to type C. The
	/// safe-region check runs on each call, so a running coroutine keeps its timing but its spawns
	/// are dropped while the region lasts. Other type values spawn nothing.
	/// </summary>
	private void SpawnEnemyType(int type, int lvl, int moveType, float posX = 0, float posY = 0)
	{
		//dont spawn enemy when its saferegion
		if(DistanceManager.SafeRegion)
			return;

		switch(type){
			case 1 :
				SpawnEnemyTypeA(lvl,moveType);
				break;

			case 2:
				SpawnEnemyTypeB(lvl,moveType);
				break;

			case 3:
				SpawnEnemyTypeC(lvl,moveType,posX,posY);
				break;

			case 4 : 
				SpawnEnemyTypeD(lvl,moveType);
				break;

			case 8:
				SpawnMeteor(moveType);
				break;
				
		}
	}
	
	/// <summary>
	/// Holds only the most recent spawn; each spawner overwrites it before calling SetParameter, so
	/// it is not a list of live enemies.
	/// </summary>
	EntityClass en;
	/// <summary>
	/// Hero transform, filled in only by SpawnMeteor's chase branch just before it is used.
	/// </summary>
	Transform _heroTrn;
	/// <summary>
	/// Spawns the tier matching lvl at (0,0,-6) with the dispenser's local rotation and passes
	/// moveType to SetParameter. A lvl outside 1 to 3 spawns nothing and leaves en as it was.
	/// </summary>
	private void SpawnEnemyTypeA(int lvl, int moveType)
	{
		switch(lvl)
		{
			case 1 :
				en = _enemyTypeA1Prefab.Spawn(new Vector3(0,0,-6f),transform.localRotation);
				en.SetParameter(moveType,0);
				
				break;

			case 2:
				en = _enemyTypeA2Prefab.Spawn(new Vector3(0,0,-6f),transform.localRotation);
				en.SetParameter(moveType,0);
				break;

			case 3:
				en = _enemyTypeA3Prefab.Spawn(new Vector3(0,0,-6f),transform.localRotation);
				en.SetParameter(moveType,0);
				break;
		}
	}

	/// <summary>
	/// Same layout as SpawnEnemyTypeA, for the type B family.
	/// </summary>
	private void SpawnEnemyTypeB(int lvl, int moveType)
	{
		switch(lvl)
		{
			case 1 :
				en = _enemyTypeB1Prefab.Spawn(new Vector3(0,0,-6f),transform.localRotation);
				en.SetParameter(moveType,0);
				
				break;
			
			case 2:
				en = _enemyTypeB2Prefab.Spawn(new Vector3(0,0,-6f),transform.localRotation);
				en.SetParameter(moveType,0);
				break;
			
			case 3:
				en = _enemyTypeB3Prefab.Spawn(new Vector3(0,0,-6f),transform.localRotation);
				en.SetParameter(moveType,0);
				break;
		}
	}

	/// <summary>
	/// Rerolls lvl as a random tier from 1 up to the requested one, so lvl 3 gives C1, C2 or C3
	/// with equal odds and lvl 1 always gives C1. The spawn point is the passed anchor plus jitter
	/// of -20 to 20 on x and -20 to 80 on y, at z -2. Example: an anchor of (100, 600) lands
	/// between x 80 and 120 and between y 580 and 680.
	/// </summary>
	private void SpawnEnemyTypeC(int lvl, int moveType, float posX = 0, float posY = 0)
	{

		float randPosX = Random.Range(-20f,20f);
		float randPosY = Random.Range(-20f,80f);

		lvl = Random.Range(1, lvl+1);
		switch(lvl)
		{
			case 1 :
				en = _enemyTypeC1Prefab.Spawn(new Vector3(posX + randPosX,posY + randPosY,-2f),transform.localRotation);
				en.SetParameter(moveType,0);
				
				break;
			
			case 2:
				en = _enemyTypeC2Prefab.Spawn(new Vector3(posX + randPosX,posY + randPosY,-2f),transform.localRotation);
				en.SetParameter(moveType,0);
				break;
			
			case 3:
				en = _enemyTypeC3Prefab.Spawn(new Vector3(posX + randPosX,posY + randPosY,-2f),transform.localRotation);
				en.SetParameter(moveType,0);
				break;
		}
	}

	
	/// <summary>
	/// Spawns type D at (0,0,-6) for lvl 1 to 3, passing moveType to SetParameter; other lvl values
	/// spawn nothing.
	/// </summary>
	private void SpawnEnemyTypeD(int lvl, int moveType)
	{
		switch(lvl)
		{
			case 1 :
				en = _enemyTypeD1Prefab.Spawn(new Vector3(0,0,-6f),transform.localRotation);
				en.SetParameter(moveType,0);
				
				break;
			
			case 2:
				en = _enemyTypeD1Prefab.Spawn(new Vector3(0,0,-6f),transform.localRotation);
				en.SetParameter(moveType,0);
				break;
				
			case 3:
				en = _enemyTypeD1Prefab.Spawn(new Vector3(0,0,-6f),transform.localRotation);
				en.SetParameter(moveType,0);
				break;
		}
	}

	/// <summary>
	/// moveType 0 places a meteor anywhere in x -170 to 170 and y -350 to 350. moveType 1 rolls an
	/// int from 0 to 999; on 801 to 999 (199 in 1000) it drops the meteor straight above the hero
	/// by the absolute y roll, up to 350 units, and otherwise uses the random spot. Other move
	/// types spawn nothing, and meteors get no SetParameter call.
	/// </summary>
	private void SpawnMeteor(int moveType)
	{
		float randPosX = Random.Range(-170f,170f);
		float randPosY = Random.Range(-350f,350f);

		switch(moveType)
		{
			//random direction
			case 0 :
				en = _meteorPrefab.Spawn(new Vector3(randPosX,randPosY,-2f),transform.localRotation);
				break;

				//kejar hero
			case 1:
				if(Random.Range(0,1000) > 800)
				{
					// Read at spawn time so the meteor targets the hero's current position; this
					// needs heroClass.Instance to exist.
					_heroTrn = heroClass.Instance.transform;
					en = _meteorPrefab.Spawn(new Vector3(_heroTrn.position.x,_heroTrn.position.y + Mathf.Abs(randPosY),-2f),transform.localRotation);
				}else{
					en = _meteorPrefab.Spawn(new Vector3(randPosX,randPosY,-2f),transform.localRotation);
				}
				break;
		}

	}
	#endregion

	#region enemy spawner
	/*
	 * type 
	 * 1 : type A 
	 * 2 : type B
	 * 3 : type C
	 * 4 : type D
	 * lvl
	 * 1 : normal
	 * 2 : semi hard
	 * 3 : hard
	*/
	private IEnumerator spawnEnemyA1()
	{
		// Spawns four level 1 type A enemies. Two with move type 0 come 2.1 s apart (three 0.7 s
		// waits in a row), then after 1 s two with move type 1 come 2.1 s apart, ending with a 0.6
		// s wait. The line-up lasts 5.8 s, longer than the 4-tick spawn interval.
		SpawnEnemyType(1, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);

		SpawnEnemyType(1, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(1.0f);
		SpawnEnemyType(1, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);
		SpawnEnemyType(1, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.6f);
	}

	/// <summary>
	/// Fills each of those gaps with a spawn: eight level 1 type A enemies, four per move type, 0.7
	/// s apart with 1 s between the groups.
	/// </summary>
	private IEnumerator spawnEnemyHardA1()
	{
		SpawnEnemyType(1, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);
		SpawnEnemyType(1, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);
		SpawnEnemyType(1, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);
		SpawnEnemyType(1, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(1.0f);
		SpawnEnemyType(1, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);
		SpawnEnemyType(1, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);
		SpawnEnemyType(1, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.7f);
		SpawnEnemyType(1, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.6f);
	}

	/// <summary>
	/// Spawns two level 1 type A enemies, move type 2 and then move type 3, 1.6 s apart, followed
	/// by a 0.9 s wait.
	/// </summary>
	private IEnumerator spawnEnemyA1b()
	{
		SpawnEnemyType(1, 1, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);

		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
		yield return new TTCoroutineManager.WaitForSeconds(1.0f);
		SpawnEnemyType(1, 1, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
	}

	/// <summary>
	/// Spawns six enemies, three per move type, 0.3 s apart with a 1 s break between the groups.
	/// </summary>
	private IEnumerator spawnEnemyHardA1b()
	{
		SpawnEnemyType(1, 1, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
		SpawnEnemyType(1, 1, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
		SpawnEnemyType(1, 1, 2);
		yield return new TTCoroutineManager.WaitForSeconds(1.0f);
		SpawnEnemyType(1, 1, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
		SpawnEnemyType(1, 1, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
		SpawnEnemyType(1, 1, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
	}

	/// <summary>
	/// Spawns a level 2 type A pair, move types 0 and 1, 0.2 s apart.
	/// </summary>
	private IEnumerator spawnEnemyA2()
	{
		SpawnEnemyType(1, 2, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.2f);
		SpawnEnemyType(1, 2, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.2f);
	}

	/// <summary>
	/// Level 2 type A pair with move types 2 and 3.
	/// </summary>
	private IEnumerator spawnEnemyA2b()
	{
		SpawnEnemyType(1, 2, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.2f);
		SpawnEnemyType(1, 2, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.2f);
	}

	/// <summary>
	/// Level 3 type A pair with move types 0 and 1.
	/// </summary>
	private IEnumerator spawnEnemyA3()
	{
		SpawnEnemyType(1, 3, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.2f);
		SpawnEnemyType(1, 3, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.2f);
	}
	
	/// <summary>
	/// Level 3 type A pair with move types 2 and 3.
	/// </summary>
	private IEnumerator spawnEnemyA3b()
	{
		SpawnEnemyType(1, 3, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.2f);
		SpawnEnemyType(1, 3, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.2f);
	}

	/// <summary>
	/// Spawns four level 1 type B enemies: two with move type 0, 1.5 s apart, then after 1 s two
	/// with move type 1, 1.5 s apart.
	/// </summary>
	private IEnumerator spawnEnemyB1a()
	{
		SpawnEnemyType(2, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(1.0f);
		SpawnEnemyType(2, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Spawns eight level 1 type B enemies, four per move type, 0.5 s apart with 1 s between the
	/// groups.
	/// </summary>
	private IEnumerator spawnEnemyHardB1a()
	{
		SpawnEnemyType(2, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(1.0f);
		SpawnEnemyType(2, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Same timing as spawnEnemyB1a, with move types 2 and 3.
	/// </summary>
	private IEnumerator spawnEnemyB1b()
	{
		SpawnEnemyType(2, 1, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 2);
		yield return new TTCoroutineManager.WaitForSeconds(1.0f);
		SpawnEnemyType(2, 1, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Same as spawnEnemyHardB1a, with move types 2 and 3.
	/// </summary>
	private IEnumerator spawnEnemyHardB1b()
	{
		SpawnEnemyType(2, 1, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 2);
		yield return new TTCoroutineManager.WaitForSeconds(1.0f);
		SpawnEnemyType(2, 1, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 1, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Spawns eight level 2 type B enemies at a steady 0.5 s: four with move type 0, then four with
	/// move type 1, 4 s in all.
	/// </summary>
	private IEnumerator spawnEnemyB2()
	{
		SpawnEnemyType(2, 2, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
	}
	
	/// <summary>
	/// Same as spawnEnemyB2, with move types 2 and 3.
	/// </summary>
	private IEnumerator spawnEnemyB2b()
	{
		SpawnEnemyType(2, 2, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 2, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Spawns ten level 3 type B enemies, five each with move types 0 and 1, 0.5 s apart for 5 s.
	/// </summary>
	private IEnumerator spawnEnemyB3()
	{
		SpawnEnemyType(2, 3, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
	}
	
	/// <summary>
	/// Same as spawnEnemyB3, with move types 2 and 3.
	/// </summary>
	private IEnumerator spawnEnemyB3b()
	{
		SpawnEnemyType(2, 3, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 2);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
		SpawnEnemyType(2, 3, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
	}
	
	/// <summary>
	/// Alternates families. Type D with move type 0 comes first, then 0.6 s later level 1 type A
	/// with move type 2. After 1 s comes type D with move type 1, and 0.6 s later type A with move
	/// type 3.
	/// </summary>
	private IEnumerator spawnEnemyD1()
	{
		SpawnEnemyType(4, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
		SpawnEnemyType(1, 1, 2);
		yield return new TTCoroutineManager.WaitForSeconds(1.0f);
		SpawnEnemyType(4, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
		SpawnEnemyType(1, 1, 3);
		yield return new TTCoroutineManager.WaitForSeconds(0.3f);
	}

	/// <summary>
	/// Fires three volleys 1.5 s apart. Each volley places five level 1 type C enemies in one frame
	/// across x 0, ±100 and ±200 at y 600. Move type 0 goes at the center, 1 and 3 on the right,
	/// and 2 and 4 on the left, and SpawnEnemyTypeC adds jitter to each position.
	/// </summary>
	private IEnumerator spawnEnemyC1()
	{
		SpawnEnemyType(3, 1, 0, 0,600);
		SpawnEnemyType(3, 1, 1, 100,600);
		SpawnEnemyType(3, 1, 2, -100,600);
		SpawnEnemyType(3, 1, 3, 200,600);
		SpawnEnemyType(3, 1, 4, -200,600);

		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
		
		SpawnEnemyType(3, 1, 0, 0,600);
		SpawnEnemyType(3, 1, 1, 100,600);
		SpawnEnemyType(3, 1, 2, -100,600);
		SpawnEnemyType(3, 1, 3, 200,600);
		SpawnEnemyType(3, 1, 4, -200,600);

		yield return new TTCoroutineManager.WaitForSeconds(1.5f);

		SpawnEnemyType(3, 1, 0, 0,600);
		SpawnEnemyType(3, 1, 1, 100,600);
		SpawnEnemyType(3, 1, 2, -100,600);
		SpawnEnemyType(3, 1, 3, 200,600);
		SpawnEnemyType(3, 1, 4, -200,600);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);

	}
	
	/// <summary>
	/// Same volleys with lvl 2, so each slot is rerolled to C1 or C2.
	/// </summary>
	private IEnumerator spawnEnemyC2()
	{
		SpawnEnemyType(3, 2, 0, 0,600);
		SpawnEnemyType(3, 2, 1, 100,600);
		SpawnEnemyType(3, 2, 2, -100,600);
		SpawnEnemyType(3, 2, 3, 200,600);
		SpawnEnemyType(3, 2, 4, -200,600);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
		SpawnEnemyType(3, 2, 0, 0,600);
		SpawnEnemyType(3, 2, 1, 100,600);
		SpawnEnemyType(3, 2, 2, -100,600);
		SpawnEnemyType(3, 2, 3, 200,600);
		SpawnEnemyType(3, 2, 4, -200,600);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
		SpawnEnemyType(3, 2, 0, 0,600);
		SpawnEnemyType(3, 2, 1, 100,600);
		SpawnEnemyType(3, 2, 2, -100,600);
		SpawnEnemyType(3, 2, 3, 200,600);
		SpawnEnemyType(3, 2, 4, -200,600);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
	}

	/// <summary>
	/// Slots alternate lvl 3 and lvl 2, and the third volley swaps which slots get 3. Because
	/// SpawnEnemyTypeC rerolls the level, a lvl 3 slot can still yield C1.
	/// </summary>
	private IEnumerator spawnEnemyC3()
	{
		SpawnEnemyType(3, 3, 0, 0,600);
		SpawnEnemyType(3, 2, 1, 100,600);
		SpawnEnemyType(3, 3, 2, -100,600);
		SpawnEnemyType(3, 2, 3, 200,600);
		SpawnEnemyType(3, 3, 4, -200,600);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
		SpawnEnemyType(3, 3, 0, 0,600);
		SpawnEnemyType(3, 2, 1, 100,600);
		SpawnEnemyType(3, 3, 2, -100,600);
		SpawnEnemyType(3, 2, 3, 200,600);
		SpawnEnemyType(3, 3, 4, -200,600);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
		SpawnEnemyType(3, 2, 0, 0,600);
		SpawnEnemyType(3, 3, 1, 100,600);
		SpawnEnemyType(3, 2, 2, -100,600);
		SpawnEnemyType(3, 3, 3, 200,600);
		SpawnEnemyType(3, 2, 4, -200,600);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
	}
	
	/// <summary>
	/// Spawns two random-position meteors 1.5 s apart; the lvl of 1 is not passed on to
	/// SpawnMeteor.
	/// </summary>
	private IEnumerator SpawnMeteorPattern()
	{
		SpawnEnemyType(8, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
		SpawnEnemyType(8, 1, 0);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
	}

	/// <summary>
	/// Spawns two meteors with move type 1, each with its own 199-in-1000 chance of dropping above
	/// the hero.
	/// </summary>
	private IEnumerator SpawnMeteorPatternB()
	{
		SpawnEnemyType(8, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
		SpawnEnemyType(8, 1, 1);
		yield return new TTCoroutineManager.WaitForSeconds(1.5f);
	}

	/// <summary>
	/// The bound grows with bullet damage level and stage, adds fire rate level once damage is
	/// above 3, and is raised to at least 1. Random.Range excludes the bound, so rolls run from 1
	/// to the bound minus 1, and a bound of 1 still yields 1. Example: damage 2 on stage 1 gives 4
	/// and rolls of 1 to 3, the easy patterns. Damage 4, stage 3 and fire rate 2 give 10 and rolls
	/// up to 9. Rolls above 13 spawn nothing.
	/// </summary>
	private void SpawnAllEnemy()
	{
		int maxRandEnemy = 1 + PlayerInfo.Instance.bulletDamageLevel + GameController.Stage;

		if(PlayerInfo.Instance.bulletDamageLevel > 3)
			maxRandEnemy += PlayerInfo.Instance.fireRateLevel;

		if(maxRandEnemy <= 1)
			maxRandEnemy = 1;


		Debug.Log("Random enemy based on level " + maxRandEnemy);

		int randEnemyType = Random.Range(1,maxRandEnemy);
		switch(randEnemyType)
		{
			case 1:
				SpawnEasyEnemiesPatternA();
				break;
			
			case 2:
				SpawnEasyEnemiesPatternB();
				break;
			
			case 3:
				SpawnEasyEnemiesPatternC();
				break;

			case 4:
				SpawnMediumEnemiesPatternA();
				break;
				
			case 5:
				SpawnMediumEnemiesPatternB();
				break;
				
			case 6:
				SpawnMediumEnemiesPatternC();
				break;

			case 7:
				SpawnEasyEnemiesPatternD();
				break;

			case 8:
				SpawnHardEnemiesPatternB();
				break;
			
			case 9:
				SpawnHardEnemiesPatternC();
				break;


			case 10:
				SpawnMediumEnemiesPatternA();
				break;

			case 11:
				TTCoroutineManager.StartCoroutine(spawnEnemyB3());
				break;

			case 12:
				TTCoroutineManager.StartCoroutine(spawnEnemyB3b());
				break;

			case 13:
				TTCoroutineManager.StartCoroutine(spawnEnemyC1());
				break;
		}
	}

	/// <summary>
	/// Types 1 to 3 spawn that boss at (0, 800), boss 1 at z -4 and the others at -6. Any other
	/// value, including 0, goes to SpawnRandomBoss. Each call spawns a boss without checking for
	/// ones already present.
	/// </summary>
	public void SpawnBoss(int type)
	{
		switch (type)
		{
		case 1 : 
			boss1Prefab.Spawn(new Vector3(0,800,-4f));
			break;

		case 2 :
			boss2Prefab.Spawn(new Vector3(0,800,-6f));
			break;

		case 3 :
			boss3Prefab.Spawn(new Vector3(0,800,-6f));
			break;

		default :
			SpawnRandomBoss();
			break;
		}
	}

	private void SpawnRandomBoss()
	{
		// Integer Random.Range(1,4) gives 1, 2 or 3 with equal odds, matching the placements in
		// SpawnBoss.
		int randBoss = Random.Range(1,4);
		switch(randBoss)
		{
		case 1 : 
			boss1Prefab.Spawn(new Vector3(0,800,-4f));
			break;
			
		case 2 :
			boss2Prefab.Spawn(new Vector3(0,800,-6f));
			break;
			
		case 3 :
			boss3Prefab.Spawn(new Vector3(0,800,-6f));
			break;
		}
	}


	#endregion
	#endregion

	/// <summary>
	/// Delegate type with no parameters, used for the dlSpawnDelegate field.
	/// </summary>
	private delegate void SpawnDelegate();
}
