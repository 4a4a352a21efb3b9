/*
 * A player projectile. Each time it is enabled, it reads the damage level and selected character
 * from PlayerInfo, picks its damage and sprite, turns on and tints its trail, and starts its
 * flight on TTCoroutineManager. Shoot moves it along transform.up until it reaches y 400 or is
 * marked dead. RecycleBullet then hides the trail, parks the bullet at the hero, stops the flight
 * and recycles it 0.5 s later. OnTriggerEnter2D damages enemies, chests and bosses by tag and,
 * unless the bullet is piercing, takes the same recycle path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// /// Class Bullet
/// </summary>
/// 
public class Bullet : MonoBehaviour
{
	//
	// variables scope protected
	//
	protected int _BulletDamage = 5;
	/// <summary>
	/// Set by a hit or by RecycleBullet, it ends the Shoot loop and makes later trigger contacts do
	/// nothing. OnEnable clears it for the next flight.
	/// </summary>
	protected bool _isDead;
	/// <summary>
	/// When true, a hit still deals damage but the bullet keeps flying. Nothing in this class sets
	/// it.
	/// </summary>
	protected bool _isPiercing;
	protected bool _isStatic;
	protected float _shootDistance = 1024;
	protected float _shootSpeed = 1000;
	protected int _lvl;
	protected int _characterSelect = 1;
	
	/// <summary>
	/// Handle to the running Shoot coroutine, kept so RecycleBullet and OnDisable can stop it on
	/// TTCoroutineManager.
	/// </summary>
	[HideInInspector]
	public TTCoroutineBase crShoot;
	
	protected TrailRenderer _trailRender;
	private Renderer _bulletTrailRenderer;
	private MeshRenderer _meshRenderer;
	/// <summary>
	/// Seven entries, matching Random.Range(0, 7), whose integer upper bound is exclusive, so every
	/// index 0 to 6 is valid.
	/// </summary>
	private Color[] _rndColors = new Color[] {Color.white, Color.red, Color.blue, Color.cyan, Color.yellow, Color.green, Color.magenta};
	[HideInInspector]
	public bool _isPause;
	/// <summary>
	/// A value of 1 selects a random tint from _rndColors; any other value uses the character
	/// colour.
	/// </summary>
	private int _rainbowBulletTrail;

	
	
	//
	// Flow methods
	//
	protected virtual void Awake ()
	{
		// Set rainbow switch
		_rainbowBulletTrail = PlayerInfo.Instance.rainbowBulletTrail;

		
		_trailRender = GetComponent<TrailRenderer> ();
		_bulletTrailRenderer = _trailRender.renderer;

		_meshRenderer = GetComponent<MeshRenderer> ();
		
	}
	
	/// <summary>
	/// Runs on every reuse of the bullet. The level and character are read first because
	/// IniBulletDamage and InitBullet both switch on them.
	/// </summary>
	protected virtual void OnEnable ()
	{
		_lvl = PlayerInfo.Instance.bulletDamageLevel;
		_characterSelect = PlayerInfo.Instance._characterSelected;
		IniBulletDamage ();
		
		InitBullet ();
		EnableTrail ();
		
		crShoot = TTCoroutineManager.StartCoroutine (Shoot());
		_isDead = false;
		
		if (_rainbowBulletTrail == 1) {
			int rndColor = Random.Range(0, 7);
			_trailRender.material.SetColor ("_TintColor", _rndColors[rndColor]); // Random color
		} else {
			if (_characterSelect == 1) {
				_trailRender.material.SetColor ("_TintColor", Color.red); // New red
			} else {
				// 255f/255f is 1 and 0f/255f is 0, so the tint is (1, 0, 1), magenta.
				_trailRender.material.SetColor ("_TintColor", new Color(255f/255f, 0f/255f, 255f/255f));
			}
		}
		// Paired with the unsubscribe in OnDisable, so a reused bullet holds one handler at a
		// time.
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
		
	}
	
	protected virtual void OnDisable ()
	{
		StopAllCoroutines ();
		// The flight runs on TTCoroutineManager, so a bullet recycled mid-flight ends it here.
		TTCoroutineManager.DestroyCoroutine (crShoot);
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}
	
	/// <summary>
	/// Chooses a sprite from the level, with a separate table per character. Levels outside 0 to 6
	/// leave the current sprite unchanged.
	/// </summary>
	protected void InitBullet ()
	{
		tk2dSprite sprite = GetComponent<tk2dSprite> ();
		if(_characterSelect == 1)
		{
			switch (_lvl) {
			case 0:
				sprite.SetSprite (5);
				break;
			case 1:
				sprite.SetSprite (5);
				break;
			case 2:
				sprite.SetSprite (8);
				break;
			case 3:
				sprite.SetSprite (6);
				break;
			case 4:
				sprite.SetSprite (6);
				break;
			case 5:
				sprite.SetSprite (4);
				break;
			case 6:
				sprite.SetSprite (4);
				break;
			default:
				break;
			}
		}
		else
		{
			switch (_lvl) {
			case 0:
				sprite.SetSprite (15);
				break;
			case 1:
				sprite.SetSprite (15);
				break;
			case 2:
				sprite.SetSprite (2);
				break;
			case 3:
				sprite.SetSprite (16);
				break;
			case 4:
				sprite.SetSprite (16);
				break;
			case 5:
				sprite.SetSprite (1);
				break;
			case 6:
				sprite.SetSprite (1);
				break;
			default:
				break;
			}
		}	
	}
	
	/// <summary>
	/// InGame re-reads the rainbow setting and re-tints the trail, Pause only sets _isPause, and
	/// every other state recycles the bullet at once.
	/// </summary>
	private void HandleonChangeGameStateEvent (GameController.GameState state) {
		switch (state) {
		case GameController.GameState.InGame:
			// Set rainbow switch
			_rainbowBulletTrail = PlayerInfo.Instance.rainbowBulletTrail;
			
			if (_rainbowBulletTrail == 1) {
				int rndColor = Random.Range(0, 7);
				_trailRender.material.SetColor ("_TintColor", _rndColors[rndColor]); // Random color
			} else {
				_trailRender.material.SetColor ("_TintColor", Color.red); // New red
			}
			_isPause = false;
			break;
		case GameController.GameState.Pause:
			_isPause = true;
			break;
		default:
			this.Recycle ();
			break;
		}
		
	}
	
	/// <summary>
	/// Maps level to damage, for example level 4 to 40 and level 5 to 25. A level outside 0 to 6
	/// keeps whatever damage the bullet already had.
	/// </summary>
	protected void IniBulletDamage ()
	{
		switch (_lvl) {
		case 0:
			_BulletDamage = 5;
			break;
		case 1:
			_BulletDamage = 4;
			break;
		case 2:
			_BulletDamage = 7;
			break;
		case 3:
			_BulletDamage = 9;
			break;
		case 4:
			_BulletDamage = 40;
			break;
		case 5:
			_BulletDamage = 25;
			break;
		case 6:
			_BulletDamage = 28;
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Restores what DisableTrail zeroes: a 0.2 s trail tapering from width 10 to 1.
	/// </summary>
	private void EnableTrail ()
	{
		_meshRenderer.enabled = true;
		_trailRender.enabled = true;
		
		_trailRender.time = 0.2f;
		_trailRender.startWidth = 10f;
		_trailRender.endWidth = 1f;
	}
	
	private void DisableTrail ()
	{
		_meshRenderer.enabled = false;
		_trailRender.enabled = false;
		_trailRender.time = 0f;
		_trailRender.startWidth = 0f;
		_trailRender.endWidth = 0f;
		transform.position = heroClass.Instance.transform.position;
	}
	
	
	
	//
	// Event methods
	//
	private void OnTriggerEnter2D (Collider2D obj)
	{
		if (_isDead) {
			return;
		}

		switch (obj.tag) {

			case "Enemy2D":
				// An Enemy2D is hit only when it is alive and on screen. The Chest case below
				// skips the on-screen check and plays no sound.
				if (!obj.gameObject.GetComponent<EntityClass>().IsDead && obj.gameObject.GetComponent<EntityClass>().OnScreen) {
					GameController.PlaySound("sfxEnemyHitAnime");
					obj.gameObject.GetComponent<EntityClass>().GetDamage (_BulletDamage);
					if (!_isPiercing) {
						TTCoroutineManager.StartCoroutine (RecycleBullet());
						_isDead = true;
						EventsManager.SpawnBulletExplotionMethod(transform);
					}
				}
				break;

		case "Enemy":
			if (!obj.gameObject.GetComponent<EnemyClass> ().IsDead () && obj.gameObject.GetComponent<EnemyClass> ().OnScreen) {
				GameController.PlaySound("sfxEnemyHitAnime");
				obj.gameObject.GetComponent<EnemyClass> ().getDamage (_BulletDamage);
				if (!_isPiercing) {
					_isDead = true;
					TTCoroutineManager.StartCoroutine (RecycleBullet());
					EventsManager.SpawnBulletExplotionMethod (transform);
				}
			}
			break;
		case "Chest":
			if (!obj.gameObject.GetComponent<EnemyClass> ().IsDead ()) {
				obj.gameObject.GetComponent<EnemyClass> ().getDamage (_BulletDamage);
				if (!_isPiercing) {
					_isDead = true;
					TTCoroutineManager.StartCoroutine (RecycleBullet ());
					EventsManager.SpawnBulletExplotionMethod (transform);
				}
			}
			break;
		case "Boss":
			if (!obj.gameObject.GetComponent<BossClass> ().IsDead ()) {
				GameController.PlaySound("sfxEnemyHitAnime");
				obj.gameObject.GetComponent<BossClass> ().getDamage (_BulletDamage);
				
				if (!_isPiercing) {
					_isDead = true;
					TTCoroutineManager.StartCoroutine (RecycleBullet ());
					EventsManager.SpawnBulletExplotionMethod (transform);
				}
			}
			break;
		}
	}
	
	//
	// Shoot
	//
	protected virtual IEnumerator RecycleBullet ()
	{
		
		DisableTrail ();
		_isDead = true;
		
		if (crShoot != null) {
			TTCoroutineManager.DestroyCoroutine (crShoot);			
		}
		yield return new TTCoroutineManager.WaitForSeconds (0.5f);
		this.Recycle ();
	}
	
	/// <summary>
	/// At _shootSpeed 1000 and a 0.016 s frame, each step moves 16 units along transform.up. The
	/// loop yields once per step.
	/// </summary>
	protected virtual IEnumerator Shoot ()
	{
		
		float travelledDistance = 0;
		while (transform.position.y < 400 && !_isDead) {
			travelledDistance += _shootSpeed * Time.deltaTime;
			transform.position += transform.up * _shootSpeed * Time.deltaTime;
			yield return new TTCoroutineManager.WaitForSeconds (0);
		}
		TTCoroutineManager.StartCoroutine (RecycleBullet ());
		yield return new TTCoroutineManager.WaitForSeconds (0.1f);
	}
}
