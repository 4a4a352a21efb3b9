/*
 * Runs one enemy's flight and firing pattern as a state of the owning EntityClass's state machine.
 * On entry it cancels the enemy's current shoot coroutine. It then uses the enemy's MoveType to
 * place the enemy, start one of two firing coroutines through the enemy, and hand movement to an
 * iTween path. The firing coroutines read the enemy's position, bullet type and speed at each
 * volley and stop once the enemy is flagged dead.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyE2PatternState : FSMState
{
	private bool _inPosition;
	private Bezier bz;
	private float t;

	[System.NonSerialized]
	public EntityClass enemy;
	
	public EnemyE2PatternState ()
	{
	}

	public override void OnEnter ()
	{
		// Cancels any shoot coroutine left from an earlier entry, so re-entering through
		// EntityClass.SetParameter does not leave two firing at once.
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
		iTween.Stop (enemy.gameObject);
		setPathA (type);
	}

	void setPathA (int type)
	{
		int time = Random.Range (5, 10);
		time = 10;
		// Types 0 and 1 start high (y 150) on the left or right with pattern A and a 10-second
		// path. Types 2 and 3 start low (y 30) with pattern B and a 15-second path. Any other
		// value starts neither shooting nor movement.
		switch (type) {
		case 0:
			SetShootParameterA ();
			enemy.transform.position = new Vector3 (-600f, 150f, -6f);
			// When the tween ends, iTween sends OnPathComplete to the enemy's GameObject, where
			// EntityClass recycles the enemy if it is still alive.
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
		// Fires 5 s after starting, in three volleys 0.1 s apart (about 5.0, 5.1 and 5.2 s). Each
		// volley has four bullets: x offsets -15 and +15 with a zero second vector, and -30 and
		// +30 with z of -15 and +15.
		yield return new TTCoroutineManager.WaitForSeconds (5.0f);
		int magz = 1;
		int bullet = 3;
		int rnd = 0;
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
		// Fires 4 s after starting, in three volleys 1 s apart (about 4, 5 and 6 s). Each volley
		// has three bullets at x offsets -50, +50 and 0, with a second-vector z of -5, +5 and 0.
		// After the last volley it waits one more second and ends.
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

	public override void OnUpdate ()
	{

	}

	public override void OnCoroutineUpdate ()
	{
	
	}
}
