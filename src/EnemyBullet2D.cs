/*
 * A sprite-based enemy projectile moved in Update instead of a coroutine. Each unpaused frame it
 * moves down by the game speed plus _bulletSpeed and adds the frame time to a flight timer. It
 * recycles after 4 seconds or once it is at or below y -650. Setting the type picks the sprite and
 * resets the timer, so it also restarts the bullet's lifetime. Hits on the hero or a fairy follow
 * the same conditions as EnemyBullet.
 */
using UnityEngine;

public class EnemyBullet2D : MonoBehaviour
{
	private bool isDead = false;
	public bool isPiercing = false;
	private int _type = 1;
	/// <summary>
	/// Units per second, added to GameController.Speed. BulletSpeed reads and writes this same
	/// field.
	/// </summary>
	public float _bulletSpeed = 50f;
	/// <summary>
	/// In seconds: _flightTime accumulates Time.deltaTime.
	/// </summary>
	private float _maxFlightTime = 4;
	private float _flightTime = 0;
	private bool _isPause = false;
	
	private void Awake ()
	{
		
	}
	
	private void Start ()
	{
		
	}
	
	private void OnEnable ()
	{
		initBullet ();
		isDead = false;
		
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}
	
	private void OnDisable ()
	{
		StopAllCoroutines ();
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}
	

	void Update ()
	{
		if (GameController.IsPause) {
			return;
		}
		
		if (transform.position.y > -650) {
			transform.position += transform.up * -1f * (GameController.Speed + _bulletSpeed) * Time.deltaTime;
			// For example, with a speed total of 200 at 60 frames per second, the bullet moves
			// about 3.3 units a frame and is recycled after roughly 240 frames.
			_flightTime = _flightTime + Time.deltaTime;
			if (_flightTime >= _maxFlightTime) {
				this.Recycle ();
			}
		} else {
			this.Recycle ();
		}
	}
	
	private void HandleonChangeGameStateEvent (GameController.GameState state) {
		switch (state) {
		case GameController.GameState.InGame:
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

	public int type {
		get {
			return _type;
		}
		set {
			_type = value;
			initBullet ();
		}
	}

	public float BulletSpeed {
		get {
			return _bulletSpeed;
		}
		set {
			_bulletSpeed = value;
		}
	}
	
		
	public bool IsDead {
		get {
			return isDead;
		}
		
	}
	
	private void initBullet ()
	{
		tk2dSprite sprite = GetComponent<tk2dSprite> ();
		// Runs on every enable and every type change, so both start a new 4 s lifetime.
		_flightTime = 0;
		switch (_type) {
		case 1:
			sprite.SetSprite (0);
			break;
		case 2:
			sprite.SetSprite (13);
			break;
		case 3:
			sprite.SetSprite (14);
			break;
		case 4:
			sprite.SetSprite (7);
			break;
		case 5:
			sprite.SetSprite (3);
			break;
		default:
			break;
		}

	}
	

	private void OnTriggerEnter2D (Collider2D obj)
	{
		
		// Contacts count only in InGame, and only once per bullet, because isDead is set on the
		// first hit.
		if (GameController.CurrentGameState != GameController.GameState.InGame) {
			return;
		}
		
		if (isDead) {
			return;
		}
		
		switch (obj.tag) {
		case "Hero":
			if (!heroClass.IsDead && !heroClass.PegacornMode && !heroClass.IsInvincible) {
				isDead = true;
				EventsManager.HeroIsDead (isDead);
				this.Recycle ();
			}
			break;
		case "Fairy":
			if (!obj.GetComponent<FairyClass>().IsDead && !heroClass.PegacornMode && !heroClass.IsInvincible) {
				isDead = true;
				obj.GetComponent<FairyClass>().GetDamage ();
				this.Recycle ();
			}
			break;
		}
	}

}
