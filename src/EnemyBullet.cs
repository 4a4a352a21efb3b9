/*
 * An enemy projectile drawn with a MovieClip whose frame number is its type. Shoot moves it
 * downward by the game speed plus its own 125 units per second, waits out pauses each step, and
 * recycles it below y -800. Outside InGame, contacts are ignored. Hitting a hero that is alive,
 * not in pegacorn mode and not invincible reports the hero dead; hitting a living fairy under the
 * same hero conditions damages the fairy. Either hit ends the bullet.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;

public class EnemyBullet : MonoBehaviour
{
	MovieClip mv;
	MovieClipBehaviour mc;
	bool isDead = false;
	MeshRenderer mr;

	private bool _isPause = false;
	public bool isPiercing = false;

	private int _type = 1;
	
	private float shootSpeed = 125f;
	
	private void Awake ()
	{
		mc = GetComponent<MovieClipBehaviour> ();
	}
	
	private void Start ()
	{
		mv = mc.movieClip;
	}
	
	private void OnEnable ()
	{
		initBullet ();
		StartCoroutine (Shoot ());
		isDead = false;

		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}
	
	private void OnDisable ()
	{
		StopAllCoroutines ();
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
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
			StopAllCoroutines ();
			this.Recycle ();
			break;
		}
	}
	
	/// <summary>
	/// Starts PauseCoroutine on this component and returns it, so Shoot can yield on it. It holds
	/// while GameController.IsPause is true, then waits for the end of the frame.
	/// </summary>
	public Coroutine _sync ()
	{
		return StartCoroutine (PauseCoroutine());
	}
	
	public IEnumerator PauseCoroutine ()
	{
		while (GameController.IsPause) {
			yield return new WaitForFixedUpdate ();
		}
		yield return new WaitForEndOfFrame ();
	}
	
	/// <summary>
	/// The setter re-applies the frame immediately, so a live bullet changes look as soon as its
	/// type is set.
	/// </summary>
	public int type {
		get {
			return _type;
		}
		set {
			_type = value;
			initBullet ();
		}
	}
	
	private void initBullet ()
	{
		mv = mc.movieClip;
		mv.gotoAndStop (_type);

	}

	public bool IsDead {
		get {
			return isDead;
		}

	}

	private void OnTriggerEnter2D (Collider2D obj)
	{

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
				StopAllCoroutines ();
				this.Recycle ();
			}
			break;
		case "Fairy":
			Debug.Log("Fairy Hitted IsDead ?  " + obj.GetComponent<FairyClass>().IsDead + " heroClass.PegacornMode ?  " + heroClass.PegacornMode + " heroClass.IsInvincible ?  " + heroClass.IsInvincible);
			if (!obj.GetComponent<FairyClass>().IsDead && !heroClass.PegacornMode && !heroClass.IsInvincible) {
				isDead = true;
				obj.GetComponent<FairyClass>().GetDamage ();
				StopAllCoroutines ();
				this.Recycle ();
			}
			break;
		}
	}
	
	private IEnumerator Shoot ()
	{
		while (transform.position.y > -800f) {
			// For example, with GameController.Speed 200 and a 0.02 s frame, the bullet moves (200
			// + 125) × 0.02 = 6.5 units down.
			transform.position += transform.up * -1f * (GameController.Speed + shootSpeed) * Time.deltaTime;
			yield return _sync ();
			yield return 0;
		}
		this.Recycle ();

	}
}
