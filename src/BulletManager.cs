/*
 * Drives the hero's automatic fire, the special beam, and enemy bullets and bullet explosions, all
 * through pooled prefabs. Awake finds the hero transform and loads four prefabs from Resources,
 * and Start builds a pool for each. OnEnable subscribes to EventsManager events and attaches
 * SpawnHeroBullet to the internal spawn delegate. A hero-enter event with true reads the upgrade
 * levels and starts a coroutine that fires through that delegate every _fireRate seconds while the
 * hero is alive and on screen. Other events spawn enemy bullets and explosions.
 */
using System.Collections;
using UnityEngine;

public class BulletManager : MonoBehaviour {
    /// <summary>
    /// Depth given to every hero bullet so each spawned shot shares one Z plane relative to the
    /// hero.
    /// </summary>
    float _zBullet = -5;
	/// <summary>
	/// SpawnBullet's loop calls only this delegate, so firing runs whatever OnEnable attached, here
	/// SpawnHeroBullet, and stops producing shots once OnDisable detaches it.
	/// </summary>
	private delegate void SpawnBulletDelegate();
	SpawnBulletDelegate OnSpawnBullet;
	
	/// <summary>
	/// These three values are copied from PlayerInfo only in CheckFireRate, so an upgrade bought
	/// while firing takes effect at the next StartBullet.
	/// </summary>
	int _bulletLvl;
	int _fireRateLvl;
	float _fireRate;
	
	Bullet _bulletPrefab;
	RainbowBullet _rainbowBulletPrefab;
	EnemyBullet2D _enemyBulletPrefab;
    BulletExplotion _bulletExplotionPrefab;
    
    private Transform _hero;
    /// <summary>
    /// Assigned in Awake with no check, so if several BulletManagers exist, the last one to wake is
    /// the one Instance returns.
    /// </summary>
    static BulletManager _instance;
    public static BulletManager Instance
    {
        get { return _instance; }
    }
    /// <summary>
    /// Offset added to an explosion's target position to push it to Z -5.
    /// </summary>
    Vector3 vtop = new Vector3(0, 0, -5);
	void Awake(){
		_instance = this;
        // Looks up the hero by its path under this object, so the hierarchy must contain
        // UICamera/Container/hero for aiming to work.
        _hero = transform.FindChild("UICamera/Container/hero").transform;
       
        // Each prefab is stored by the component that the pool extensions spawn from, and all four
        // must be loadable for Awake to finish.
        _bulletPrefab = Resources.Load<GameObject>("Assets/InGame/Bullet/BulletPrefab2DTK").GetComponent<Bullet>();
        _rainbowBulletPrefab = Resources.Load<GameObject>("Assets/InGame/Bullet/RainbowBulletPrefab").GetComponent<RainbowBullet>();
        _enemyBulletPrefab = Resources.Load<GameObject>("Assets/InGame/Bullet/EnemyBullet2DTKPrefab").GetComponent<EnemyBullet2D>();
        _bulletExplotionPrefab = Resources.Load<GameObject>("Assets/InGame/Bullet/BulletExplotionPrefab").GetComponent<BulletExplotion>();
    }

    void Start()
    {
        InitBullets();
    }

    public void ShootPegacornBeam()
    {
        TTCoroutineManager.StartCoroutine(SpawnPegacornBeam());
    }
    
	void StartBullet () {
	
        CheckFireRate();
		
        TTCoroutineManager.StartCoroutine(SpawnBullet());
	}

	void InitBullets(){
		// One pool is built per prefab in Start, after Awake has loaded every prefab.
		_bulletPrefab.CreatePool();
		_rainbowBulletPrefab.CreatePool();
		_enemyBulletPrefab.CreatePool();
        _bulletExplotionPrefab.CreatePool();
	}
    void OnEnable()
    {
        Debug.Log("BUlletManager OnEnable xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx");
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
		EventsManager.onSpawnEnemyBulletEvent += HandleonSpawnEnemyBulletEvent;
        EventsManager.onHeroEnterScreenEvent += HandleonHeroEnterScreenEvent;
        EventsManager.onSpawnBulletExplotionEvent += HandleonSpawnBulletExplotionEvent;
        // Attached here rather than in Awake, so disabling and re-enabling the manager does not
        // stack duplicate handlers.
        OnSpawnBullet += SpawnHeroBullet;
    }
	
    void OnDisable()
    {
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
		EventsManager.onSpawnEnemyBulletEvent -= HandleonSpawnEnemyBulletEvent;
        EventsManager.onHeroEnterScreenEvent -= HandleonHeroEnterScreenEvent;
        EventsManager.onSpawnBulletExplotionEvent -= HandleonSpawnBulletExplotionEvent;
        OnSpawnBullet -= SpawnHeroBullet;
    }
	
	
    void HandleonChangeGameStateEvent (GameController.GameState state)
    {
		switch (state)
        {
            case GameController.GameState.InGame:
            break;
        }
    }
    void HandleonHeroEnterScreenEvent (bool value)
    {
        if (value)
        {
            StartBullet();
        }
    }

    void HandleonSpawnBulletExplotionEvent(Transform trn)
    {
        // The explosion takes the manager's rotation, not the target's, and is only offset in
        // depth.
        _bulletExplotionPrefab.Spawn(trn.position + vtop, transform.rotation);
    }
	void HandleonSpawnEnemyBulletEvent(Vector3 pos , Vector3 rot ,int type , float speed){
        // The bullet spawns 5 units below the requested point at Z -6, then gets a random uniform
        // X/Y scale between 0.68 and 0.72 before its type and speed are set.
        EnemyBullet2D _bullet = _enemyBulletPrefab.Spawn(pos + new Vector3(0,-5f,-6), Quaternion.Euler(rot));
        float _scale = Random.Range(0.68f, 0.72f);
        _bullet.transform.localScale = new Vector3(_scale, _scale, 1);
		_bullet.type = type;
		_bullet.BulletSpeed = speed;
	}

	void CheckFireRate(){
		_bulletLvl  		= PlayerInfo.Instance.bulletDamageLevel;
		_fireRateLvl		= PlayerInfo.Instance.fireRateLevel;
		// The fire-rate level indexes fireRateList, so it must lie within that list; the value
		// becomes the delay in seconds between volleys.
		_fireRate			= (float)PlayerInfo.Instance.fireRateList[_fireRateLvl];
	}
	void SpawnHeroBullet(){
        // While the beam mode is on, normal volleys are skipped, but the SpawnBullet loop keeps
        // ticking and resumes shots once the mode ends.
        if (heroClass.PegacornMode)
            return;

        GameController.PlaySound("sfxShotAnime");
		// Raised once per volley, before any bullet is spawned.
		EventsManager.UpdateSpawnBulletMethod();
		// Fairy shots come from 67 units left or right and 30 below the hero, and are added on top
		// of the level pattern.
		if(heroClass.HaveFairies){

			if(heroClass.RightFairies){
				_bulletPrefab.Spawn(_hero.position + new Vector3(67f , -30,_zBullet), transform.localRotation);
			}
			if(heroClass.LeftFairies){
				_bulletPrefab.Spawn(_hero.position + new Vector3(-67f , -30,_zBullet), transform.localRotation);
			}
		}
	
		// Levels 0 to 6 pick a fixed pattern; for example, level 2 spawns three shots at x = 10, 0
		// and -10, with the middle one 15 units higher. Any other level spawns no main shots.
		switch(_bulletLvl)
		{
		case 0:
			_bulletPrefab.Spawn(_hero.position + new Vector3(00f , 0,_zBullet), transform.localRotation);
			break;
		case 1:
			_bulletPrefab.Spawn(_hero.position + new Vector3(07f , 0,_zBullet), transform.localRotation);
			_bulletPrefab.Spawn(_hero.position + new Vector3(-07f , 0,_zBullet), transform.localRotation);
			break;
		case 2:
			_bulletPrefab.Spawn(_hero.position + new Vector3(10f , 0,_zBullet), transform.localRotation);
			_bulletPrefab.Spawn(_hero.position + new Vector3(00f , 15,_zBullet), transform.localRotation);
			_bulletPrefab.Spawn(_hero.position + new Vector3(-10f , 0,_zBullet), transform.localRotation);
			break;
		case 3:
			_bulletPrefab.Spawn(_hero.position + new Vector3(7f , 15,_zBullet), transform.localRotation);
			_bulletPrefab.Spawn(_hero.position + new Vector3(-7f , 15,_zBullet), transform.localRotation);
			_bulletPrefab.Spawn(_hero.position + new Vector3(14f , 0,_zBullet), transform.localRotation);
			_bulletPrefab.Spawn(_hero.position + new Vector3(-14f , 0,_zBullet), transform.localRotation);
			break;
        case 4:
                _bulletPrefab.Spawn(_hero.position + new Vector3(0f, 0, _zBullet), transform.localRotation);
                break;
        case 5:
                _bulletPrefab.Spawn(_hero.position + new Vector3(25f, 0, _zBullet), transform.localRotation);
                _bulletPrefab.Spawn(_hero.position + new Vector3(-25f, 0, _zBullet), transform.localRotation);
                break;
        case 6:
                _bulletPrefab.Spawn(_hero.position + new Vector3(25f, 0, _zBullet), transform.localRotation);
                _bulletPrefab.Spawn(_hero.position + new Vector3(-25f, 0, _zBullet), transform.localRotation);
                _bulletPrefab.Spawn(_hero.position + new Vector3(0f, 15, _zBullet), transform.localRotation);
                break;
        }

		// Spread shots sit 15 units below the hero, 25 units out at levels 0 to 3 and 50 units out
		// above 3. They are tilted 5 degrees outward only when there are no fairies.
		if(heroClass.IsFireSpreadPowerUp && !heroClass.HaveFairies){
            if(_bulletLvl > 3)
            {
                _bulletPrefab.Spawn(_hero.position + new Vector3(50f, -15, _zBullet), Quaternion.Euler(new Vector3(0, 0, -5)));
                _bulletPrefab.Spawn(_hero.position + new Vector3(-50f, -15, _zBullet), Quaternion.Euler(new Vector3(0, 0, 5)));
            }
            else
            {
                _bulletPrefab.Spawn(_hero.position + new Vector3(25f, -15, _zBullet), Quaternion.Euler(new Vector3(0,0,-5)));
                _bulletPrefab.Spawn(_hero.position + new Vector3(-25f, -15, _zBullet), Quaternion.Euler(new Vector3(0, 0, 5)));
            }
		}else if(heroClass.IsFireSpreadPowerUp && heroClass.HaveFairies){
            if (_bulletLvl > 3)
            {
                _bulletPrefab.Spawn(_hero.position + new Vector3(50f, -15, _zBullet), Quaternion.Euler(new Vector3(0, 0, 0)));
                _bulletPrefab.Spawn(_hero.position + new Vector3(-50f, -15, _zBullet), Quaternion.Euler(new Vector3(0, 0, 0)));
            }
            else
            {
                _bulletPrefab.Spawn(_hero.position + new Vector3(25f, -15, _zBullet), Quaternion.Euler(new Vector3(0, 0, 0)));
                _bulletPrefab.Spawn(_hero.position + new Vector3(-25f, -15, _zBullet), Quaternion.Euler(new Vector3(0, 0, 0)));
            }
		}
	}
	
	IEnumerator SpawnBullet(){
        Debug.Log("Spawn Bullet ---------------");
		// Re-checked after each wait, so the loop ends within one fire interval of the hero dying
		// or leaving the screen.
		while(!heroClass.IsDead && heroClass.IsEnter){
			OnSpawnBullet.Invoke();
			yield return new TTCoroutineManager.WaitForSeconds(_fireRate);
		}
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
	}

    IEnumerator SpawnPegacornBeam()
    {
        // Spawns a rainbow bullet at the hero's X/Y and Z 60 every 0.01 seconds until the mode is
        // turned off elsewhere.
        while (heroClass.PegacornMode)
        {
            _rainbowBulletPrefab.Spawn(new Vector3(_hero.position.x,_hero.position.y, 60), Quaternion.Euler(new Vector3(0, 0, 0)));
            yield return new TTCoroutineManager.WaitForSeconds(0.01f);
        }
        yield return new TTCoroutineManager.WaitForSeconds(0.01f);
    }
	// Update is called once per frame
	void Update () {
		
	}
}
