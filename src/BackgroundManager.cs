/*
 * Scrolls three stacked background tiles down each frame during play, wrapping any tile that drops
 * below y -1280 back on top, and spawns weighted rows of pooled props on a timer. Update runs only
 * while unpaused and in the InGame state, and calls SpawnProbs, then UpdateBackground, then
 * DistanceManager. A stage change starts in SpawnCloudTrantition, which retextures the highest
 * tile and attaches a transition cloud. UpdateBackground then scrolls that cloud, spreads the new
 * texture to all tiles through ResetStage, and ends the transition once the cloud drops below
 * -1280. _randomStage is the shared stage index: RandomStage and SpawnCloudTrantition set it, and
 * ResetStage reads it.
 */
using UnityEngine;
using System.Collections;

public class BackgroundManager : MonoBehaviour {
	private GameObject _backGround1;
	private GameObject _backGround2;
	private GameObject _backGround3;
	private GameObject _baseBackGround1;
	private GameObject _baseBackGround2;
	private GameObject _baseBackGround3;
	private GameObject _cloudTransition;

	public GameObject _nightShadow;
	
	private bool _IsGameOver;
	/// <summary>
	/// Holds whichever manager ran Awake last; Instance returns null until some Awake has run.
	/// </summary>
	private static BackgroundManager _instance;
	private ProbClass _probPrefab;
	/// <summary>
	/// Counts down to the next prop wave. When it runs out, SpawnProbs refills it from _spawnDelay,
	/// which it first sets from the dash state.
	/// </summary>
	private float _countdownSpawn = 0.2f;
	private float _spawnDelay = 0.2f;
	private void Awake() {
		_instance = this;
	}
	
	public static BackgroundManager Instance  { get { return _instance; } }
	
	/// <summary>
	/// Indexed by _randomStage - 1 with _randomStage in 1..6, so at least six textures must be
	/// assigned.
	/// </summary>
	public Texture[] bgtexture;
	
	
	private int _randomStage = 1;
	/// <summary>
	/// Each row is {sprite id, weight}, read by ProbClass.GetRandomSideSprite against a roll of 0
	/// to 100. These weights add to 113, with running sums 4, 8, 12, 16, 20, 32, 44, 56, 68, 83,
	/// 98, 113, so the last row gets only rolls 99 and 100.
	/// </summary>
	private ArrayList[] _sidePropStage1 = new ArrayList[] {
		new ArrayList() {16, 4},
		new ArrayList() {23, 4},
		new ArrayList() {22, 4},
		new ArrayList() {21, 4},
		new ArrayList() {6, 4},
		new ArrayList() {17, 12},
		new ArrayList() {3, 12},
		new ArrayList() {12, 12},
		new ArrayList() {4, 12},
		new ArrayList() {1, 15},
		new ArrayList() {10, 15},
		new ArrayList() {16, 15},
	};
	/// <summary>
	/// These weights add to 76, so rolls 77 to 100 fall past every row and ProbClass returns sprite
	/// 39 for them.
	/// </summary>
	private ArrayList[] _roadPropStage1 = new ArrayList[] {
		new ArrayList() {5, 1},
		new ArrayList() {18, 5},
		new ArrayList() {19, 5},
		new ArrayList() {20, 5},
		new ArrayList() {11, 30},
		new ArrayList() {0, 30},
	};
	
	// Use this for initialization
	void Start () {
		// A child missing from these paths makes FindChild return null, and reading .gameObject on
		// it then throws.
		_backGround1 = this.transform.FindChild("UICamera/Container/BackgroundQuad1").gameObject;
		_backGround2 = this.transform.FindChild("UICamera/Container/BackgroundQuad2").gameObject;
		_backGround3 = this.transform.FindChild("UICamera/Container/BackgroundQuad3").gameObject;
		_cloudTransition = this.transform.FindChild("UICamera/Container/transitionCloud").gameObject;
		_baseBackGround1 = this.transform.FindChild("UICamera/Container/BackgroundQuad1/BaseBackground").gameObject;
		_baseBackGround2 = this.transform.FindChild("UICamera/Container/BackgroundQuad2/BaseBackground").gameObject;
		_baseBackGround3 = this.transform.FindChild("UICamera/Container/BackgroundQuad3/BaseBackground").gameObject;
		// The pool is created here so it exists before the first Update calls Spawn on it in
		// SpawnProbs.
		_probPrefab = Resources.Load<GameObject>("Assets/InGame/Background/PropsPrefab").GetComponent<ProbClass>();
		_probPrefab.CreatePool();
	}
	
	void OnEnable() {
		// Removed again in OnDisable, so the static event stops calling a disabled manager and
		// re-enabling does not add a second handler.
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}
	
	void OnDisable() {
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}
	
	void HandleonChangeGameStateEvent (GameController.GameState state) {
		switch (state) {
			case GameController.GameState.InGame:
				break;
		}
	}
	
	/// <summary>
	/// Scratch vectors reused every frame by UpdateBackground.
	/// </summary>
	private Vector3 offsetSpeed, bpos1, bpos2, bpos3;
	void Update () {
		if (GameController.IsPause)
			return;
		else {
			if (GameController.CurrentGameState ==  GameController.GameState.InGame) {
				SpawnProbs();
				UpdateBackground();
				DistanceManager.Instance.UpdateDistance();
			}
		}
	}
	
	private ProbClass bg;
	/// <summary>
	/// Each time the countdown ends, spawns seven pooled props at y 550: five road props at x -200
	/// to 200 in steps of 100 and two side props at x -350 and 350. While dashing, the gap drops
	/// from 0.2 to 0.01 seconds. The countdown falls once per Update, so there is at most one wave
	/// per frame.
	/// </summary>
	private void SpawnProbs() {
		_countdownSpawn -= Time.deltaTime;
		if (_countdownSpawn <= 0) {
			if (heroClass.IsDash) {
				_spawnDelay = 0.01f;
			} else {
				_spawnDelay = 0.2f;
			}
			_countdownSpawn = _spawnDelay;

			bg = _probPrefab.Spawn(new Vector3(0, 550, 0), transform.rotation);
			bg.SetRandomSideSprite(_roadPropStage1);
			bg = _probPrefab.Spawn(new Vector3(100, 550, 0), transform.rotation);
			bg.SetRandomSideSprite(_roadPropStage1);
			bg = _probPrefab.Spawn(new Vector3(-100, 550, 0), transform.rotation);
			bg.SetRandomSideSprite(_roadPropStage1);
			bg = _probPrefab.Spawn(new Vector3(200, 550, 0), transform.rotation);
			bg.SetRandomSideSprite(_roadPropStage1);
			bg = _probPrefab.Spawn(new Vector3(-200, 550, 0), transform.rotation);
			bg.SetRandomSideSprite(_roadPropStage1);
			
			bg = _probPrefab.Spawn(new Vector3(350, 550, 0), transform.rotation);
			bg.SetRandomSideSprite(_sidePropStage1);
			bg = _probPrefab.Spawn(new Vector3(-350, 550, 0), transform.rotation);
			bg.SetRandomSideSprite(_sidePropStage1);
		}
	}
	
	void UpdateBackground () {
		// Negating the speed makes a positive game speed move the tiles down. For example, Speed
		// 600 at 1/60 s gives a step of -10 per frame.
		float speed = (GameController.Speed * -1f) * Time.smoothDeltaTime;
		bpos1 = _backGround1.transform.position;
		bpos2 = _backGround2.transform.position;
		bpos3 = _backGround3.transform.position;
		bpos1.y += speed;
		bpos2.y += speed;
		bpos3.y += speed;
		
		// A tile that falls below -1280 is placed 1280 above the tile it wraps onto, which keeps
		// the three tiles stacked with no gap. The tiles are read where they stand, as the
		// Translate below moves all three.
		if(bpos1.y < -1280) {
			bpos1.y = _backGround2.transform.position.y + 1280;
			_backGround1.transform.position = bpos1;
		}
		if(bpos2.y < -1280) {
			bpos2.y = _backGround3.transform.position.y + 1280;
			_backGround2.transform.position = bpos2;
		}
		if(bpos3.y < -1280) {
			// This reads tile 1 after it may have wrapped above, so tile 3 lands above tile 1's new
			// spot.
			bpos3.y = _backGround1.transform.position.y + 1280;
			_backGround3.transform.position = bpos3;
		}
		
		offsetSpeed = new Vector3(0, speed, 0);		
		_backGround1.transform.Translate(offsetSpeed);
		_backGround2.transform.Translate(offsetSpeed);
		_backGround3.transform.Translate(offsetSpeed);
		
		// Only SpawnCloudTrantition sets _cloudFollow. While it is set, the cloud scrolls with the
		// tiles.
		if (_cloudFollow != null) {
			_cloudTransition.transform.Translate(offsetSpeed);
			// Once the cloud is below -100, every frame reapplies the stored stage texture to all
			// three base tiles.
			if (_cloudTransition.transform.position.y < -100f) {
				ResetStage();
			}
			// Ends the transition. It clears the forced next stage and nulls _cloudFollow so this
			// block stops. It then leaves the safe region, parks the cloud at y 3180 and shows the
			// stage HUD.
			if (_cloudTransition.transform.position.y < -1280) {
				DistanceManager.Instance.RemoveForceNextStage();
				_cloudFollow = null;
				EventsManager.UpdateExitSafeRegionMethod();
				DistanceManager.SafeRegion = false;
				_cloudTransition.transform.position = new Vector3(_cloudTransition.transform.position.x, 3180, _cloudTransition.transform.position.z);
				UIHUD.Instance.ShowStageHUD();
			}
		}
	}
	
	public void RandomStage() {
		// Integer Random.Range excludes the upper bound, so this gives 1..6. The night overlay is
		// on for rolls 501..999 out of 0..999, which is 499 in 1000.
		_randomStage = Random.Range(1, 7);
		_baseBackGround1.renderer.material.mainTexture = bgtexture[_randomStage - 1];
		_baseBackGround2.renderer.material.mainTexture = bgtexture[_randomStage - 1];
		_baseBackGround3.renderer.material.mainTexture = bgtexture[_randomStage - 1];
		
		// night shadow
		int rnd = Random.Range(0, 1000);
		if (rnd > 500) {
			_nightShadow.SetActive(true);
		} else {
			_nightShadow.SetActive(false);
		}
	}
	
	public void ResetStage() {
		// Does nothing until Start has found the tiles.
		if (_baseBackGround1 == null)
			return;
		_baseBackGround1.renderer.material.mainTexture = bgtexture[_randomStage - 1];
		_baseBackGround2.renderer.material.mainTexture = bgtexture[_randomStage - 1];
		_baseBackGround3.renderer.material.mainTexture = bgtexture[_randomStage - 1];
	}
	
	private Transform _cloudFollow;
	private Transform _cloudFollowb;
	/// <summary>
	/// Picks the first tile, checked in the order 1, 2, 3, that stands at y 1300 or above. Only
	/// that tile gets the new stage texture, and the cloud is placed 450 below it. If no tile is
	/// that high, _cloudFollow keeps its earlier value, and when that value is null Update moves no
	/// cloud.
	/// </summary>
	public void SpawnCloudTrantition () {
		_cloudTransition.GetComponent<MeshRenderer>().enabled = true;
		
		if (_backGround1.transform.position.y >= 1300) {
			_cloudFollow = _backGround1.transform;
			_cloudFollowb = _backGround3.transform;
		} else if (_backGround2.transform.position.y >= 1300) {
			_cloudFollow = _backGround2.transform;
			_cloudFollowb = _backGround1.transform;
		} else if (_backGround3.transform.position.y >= 1300) {
			_cloudFollow = _backGround3.transform;
			_cloudFollowb = _backGround2.transform;
		}
		
		// Stored so that ResetStage can later spread the same stage to all three tiles.
		_randomStage = Random.Range(1, 7);
		
		if (_cloudFollow != null) {
			GameObject baseBackground = _cloudFollow.FindChild("BaseBackground").gameObject;
			baseBackground.renderer.material.mainTexture = bgtexture[_randomStage - 1];
			_cloudTransition.transform.position = new Vector3(_cloudTransition.transform.position.x, _cloudFollow.position.y - 450, _cloudTransition.transform.position.z);
		}
	}
}
