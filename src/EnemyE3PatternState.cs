/*
 * Runs an enemy pattern as one state of EntityClass's state machine. OnEnter clears the previous
 * shoot coroutine and calls setPath with the enemy's MoveType. That one call sets the start point,
 * the firing coroutine and the iTween path, so after entry no per-frame work is done here. The
 * enemy reference must be filled by EntityClass.InitFSM before any method runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyE3PatternState : FSMState
{
	private bool _inPosition;
	private Bezier bz;
	private float t;

	/// <summary>
	/// Excluded from serialization, so it is null until EntityClass.InitFSM assigns it at runtime;
	/// every method here dereferences it.
	/// </summary>
	[System.NonSerialized]
	public EntityClass enemy;
	
	public EnemyE3PatternState ()
	{
	}

	public override void OnEnter ()
	{
		enemy.DestroyCoroutine ();
		setPath (enemy.MoveType);
	}

	void OnEnabled ()
	{
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}

	void OnDisable ()
	{
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}

	void HandleonChangeGameStateEvent (GameController.GameState state)
	{
		switch (state) {
		case GameController.GameState.Pause:
			
			break;
		}
	}

	void SetShootParameterA ()
	{
		// Set before the coroutine starts. The coroutine reads enemy._bulletSpeed at every spawn,
		// so a later change also alters bullets not yet fired.
		enemy._bulletSpeed = -150.0f;
		enemy.StartShootCoroutine (ShootBulletA ());
	}

	void SetShootParameterB ()
	{
		enemy._bulletSpeed = -150.0f;
		enemy.StartShootCoroutine (ShootBulletB ());
	}

	public void setPath (int type)
	{
		// Stops any tween still running on the enemy so the new path does not run alongside the
		// old one.
		iTween.Stop (enemy.gameObject);
		setPathA (type);
	}

	void setPathA (int type)
	{
		int time = Random.Range (5, 10);
		time = 10;
		switch (type) {
		case 0:
			SetShootParameterA ();
			enemy.transform.position = new Vector3 (-600f, 150f, -6f);
			iTween.MoveTo (enemy.gameObject, iTween.Hash ("path", iTweenPath.GetPath ("pathEnemyB1-a"), "time", 10, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));
			break;
		case 1:
			SetShootParameterA ();
			enemy.transform.position = new Vector3 (600f, 150f, -6f);
			iTween.MoveTo (enemy.gameObject, iTween.Hash ("path", iTweenPath.GetPath ("pathEnemyB1-b"), "time", 10, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));
			break;
		case 2:
			SetShootParameterB ();
			enemy.transform.position = new Vector3 (-600f, 30f, -6f);
			iTween.MoveTo (enemy.gameObject, iTween.Hash ("path", iTweenPath.GetPath ("pathEnemyB1-c"), "time", 15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));
			break;
		case 3:
			SetShootParameterB ();
			enemy.transform.position = new Vector3 (600f, 30f, -6f);
			iTween.MoveTo (enemy.gameObject, iTween.Hash ("path", iTweenPath.GetPath ("pathEnemyB1-d"), "time", 15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));
			break;
		}
	}

	IEnumerator ShootBulletB ()
	{
		yield return new TTCoroutineManager.WaitForSeconds (5.0f);
		int magz = 1;
		int bullet = 3;
		int rnd = 0;
		// Death is checked before each volley, so an enemy that dies mid-burst fires no further
		// volleys.
		while (magz > 0 && !enemy.IsDead) {
			while (bullet > 0 && !enemy.IsDead) {
				enemy.PlayShootSfx (1);
				EventsManager.SpawnEnemyBulletTrigger (enemy.transform.position + new Vector3 (-15f, 0f, 0f), new Vector3 (0f, 0f, 0f), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger (enemy.transform.position + new Vector3 (15f, 0f, 0f), new Vector3 (0f, 0f, 0f), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger (enemy.transform.position + new Vector3 (-30f, 0f, 0f), new Vector3 (0f, 0f, -15f), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger (enemy.transform.position + new Vector3 (30f, 0f, 0f), new Vector3 (0f, 0f, 15f), enemy._bulletType, enemy._bulletSpeed);
				yield return new TTCoroutineManager.WaitForSeconds (0.1f);
				bullet--;
			}
			bullet = 3;
			magz--;
		}
		yield return new TTCoroutineManager.WaitForSeconds (0.01f);
	}

	IEnumerator ShootBulletA ()
	{
		yield return new TTCoroutineManager.WaitForSeconds (4.0f);
		int magz = 1;
		int bullet = 3;
		Debug.Log ("Start Shooting Bullet " + enemy._id);
		int rnd = 0;
		while (magz > 0 && !enemy.IsDead) {
			while (bullet > 0 && !enemy.IsDead) {
				enemy.PlayShootSfx (1);
				EventsManager.SpawnEnemyBulletTrigger (enemy.transform.position + new Vector3 (-50f, 0f, 0f), new Vector3 (0f, 0f, -5f), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger (enemy.transform.position + new Vector3 (50f, 0f, 0f), new Vector3 (0f, 0f, 5f), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger (enemy.transform.position + new Vector3 (0f, 0f, 0f), new Vector3 (0f, 0f, 0f), enemy._bulletType, enemy._bulletSpeed);
				bullet--;
				yield return new TTCoroutineManager.WaitForSeconds (1f);
			}
			// With magz starting at 1, this outer loop runs once; raising it would repeat the
			// three-volley burst with a 1 s gap between bursts.
			magz--;
			bullet = 3;
			Debug.Log ("Start Shooting Bullet _bulletMagz " + enemy._id + " magz =" + magz);
			yield return new TTCoroutineManager.WaitForSeconds (1f);
		}
	}

	public void removeItween ()
	{
	}

	public override void OnExit ()
	{

	}

	/// <summary>
	/// Called from EntityClass.Update every frame while this state is current; movement and firing
	/// already run through iTween and the shoot coroutine.
	/// </summary>
	public override void OnUpdate ()
	{

	}

	/// <summary>
	/// Called from EntityClass.FixedUpdate whenever the game is not paused.
	/// </summary>
	public override void OnCoroutineUpdate ()
	{
	
	}
}
