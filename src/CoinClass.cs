/*
 * A coin pickup. On enable it gets a random sideways and upward push and plays the normal or
 * double-coin animation. Each physics step FixedUpdate either arcs it under a per-step gravity or,
 * once DelayMagnet's half second has passed and the hero's magnet is on, steers it toward the
 * hero. Touching the hero's coin collider adds one coin, spawns the pickup effect and recycles it.
 * Falling to local y -800, or a game state other than InGame or Pause, also recycles it.
 */
using UnityEngine;
using System.Collections;

public class CoinClass : MonoBehaviour
{
	private float upForce;
	/// <summary>
	/// Subtracted from upForce each FixedUpdate, not scaled by time. For example, upForce 6 becomes
	/// 4.8, 3.6 and so on, turning negative after six steps, so the coin arcs back down.
	/// </summary>
	private float _gravitation = 1.2f;
	private float sideForce;
	private bool isCollected = false;
	private float upForceMax = 15f;
	private float sideForceMax = 10f;
	private bool _moveSide = false;
	
	private bool _affectMagnet = false;
	private float _fallPointX;
	private float _fallPointY;
	tk2dSpriteAnimator _sprite;

	void Start ()
	{
		SetAnimationCoin ();
	}
	
	private void OnEnable ()
	{
		_affectMagnet = false;
		SetAnimationCoin();
		// sideForce lies in [-10, 10]. upForceMax is a float, so the float overload gives upForce
		// in [3, 15].
		sideForce = Random.Range (sideForceMax * -1f, sideForceMax);
		upForce = Random.Range (3, upForceMax);
		isCollected = false;
		
		TTCoroutineManager.StartCoroutine (DelayMagnet ());
		_moveSide = true;
		
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}
	
	private void OnDisable ()
	{
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}

	private void SetAnimationCoin () {
		_sprite = GetComponent<tk2dSpriteAnimator> ();
		if(PlayerInfo.Instance.doubleCoin == 1)
		{
			_sprite.Stop();
			_sprite.Play("Coin2x");
		}
		else
		{
			_sprite.Stop();
			_sprite.Play("Coin");
		}
	}

	private void HandleonChangeGameStateEvent (GameController.GameState state) {
		switch (state) {
		case GameController.GameState.InGame:
			ResumeAnimation ();
			break;
		case GameController.GameState.Pause:
			break;
		default:
			this.Recycle ();
			break;
		}
		
	}
	
	
	private void OnTriggerEnter2D (Collider2D obj)
	{
		switch (obj.tag) {
		case "HeroCoinCollider":
			// isCollected stops a second contact from counting the same coin twice.
			if (!isCollected && !heroClass.IsDead) {
				
				isCollected = true;
				_affectMagnet = false;
				EventsManager.CollectCoin (1);
				ObjectPoolExtensions.Spawn<GetItem> (GameController.Instance.getItemPrefab, transform.position, transform.rotation);
				this.Recycle ();
			}
			break;
		}
	}
	
	private void ResumeAnimation() {
	}
	
	private IEnumerator DelayMagnet()
	{
		yield return new TTCoroutineManager.WaitForSeconds (0.5f);
		_affectMagnet = true;
	}
	
	
	private void FixedUpdate ()
	{
		if (GameController.IsPause) {
			return;
		}
		
		if (heroClass.IsCoinMagnet && _affectMagnet) {
			
			_fallPointX = heroClass.Instance.transform.position.x;
			_fallPointY = heroClass.Instance.transform.position.y;
			
			if (transform.position.x < _fallPointX) {
				transform.Translate (300f * Time.deltaTime, 0, 0);
			} else if (transform.position.x > _fallPointX) {
				transform.Translate (-300f * Time.deltaTime, 0, 0);
			}
			
			if (transform.position.y < _fallPointY) {
				transform.Translate (0, 1000f * Time.deltaTime, 0);
			} else if (transform.position.y > _fallPointY) {
				transform.Translate (0, -1000f * Time.deltaTime, 0);
			}
		} else {
			transform.Translate (sideForce, upForce, 0);
			upForce -= _gravitation;
			
			// Eases sideForce toward zero by 0.2 a step, then stops easing once the sign flips.
			// For example, -0.3 becomes -0.1 and then 0.1, leaving a 0.1 drift.
			if (_moveSide) {
				if (sideForce < 0) {
					sideForce += 0.2f;
					if (sideForce >= 0) {
						_moveSide = false;
					}
				} else if (sideForce > 0) {
					sideForce -= 0.2f;
					if (sideForce <= 0) {
						_moveSide = false;
					}
				}
			}
			
			if (transform.localPosition.y <= -800f) {
				this.Recycle ();
			}
		}
	}
}
