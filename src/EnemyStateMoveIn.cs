/*
 * Move-in state. On entry it resets _bulletMagz, calls DestroyCoroutine on the enemy, stops any
 * iTween on it and picks a path set by _lv: level 1 uses the A1 paths, and levels 2 and 3 use the
 * A2 paths. Within a set, moveType 0–3 chooses both the path and the shooting routine. Types 0 and
 * 1 fly for 10 s with ShootBullet. Types 2 and 3 fly for 5 s with ShootBulletStraight on A1, or
 * for 15 s with ShootBulletPatternD on A2. Each SetShootParameter variant writes ammo, countdown
 * and delay before starting its coroutine, but these routines use their own fixed waits.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyStateMoveIn : FSMState
{
	private bool _inPosition;

	private Bezier bz;

	private float t;

	[NonSerialized]
	public EnemyClass enemy;

	public EnemyStateMoveIn()
	{
	}

	public override void OnEnter()
	{
		this.enemy._bulletMagz = 1f;
		// This runs before setPath starts a new shooting coroutine, so whatever it clears cannot
		// include the coroutine started here.
		this.enemy.DestroyCoroutine();
		this.setPath(this.enemy.moveType);
	}

	private void OnEnabled()
	{
		EventsManager.onChangeGameStateEvent += this.HandleonChangeGameStateEvent;
	}

	private void OnDisable()
	{
		EventsManager.onChangeGameStateEvent -= this.HandleonChangeGameStateEvent;
	}

	private void HandleonChangeGameStateEvent(GameController.GameState state)
	{
		if (state == GameController.GameState.Pause)
		{
			return;
		}
	}

	/// <summary>
	/// ShootBullet ignores the countdown and delay written here. It waits a fixed 5.5 s and
	/// overwrites _bulletAmmo with 3.
	/// </summary>
	private void SetShootParameterB()
	{
		this.enemy._bulletAmmo = 1;
		this.enemy._shootCountDown = 5f;
		this.enemy._shootDelay = 1f;
		this.enemy.StartShootCoroutine(this.ShootBullet());
	}

	/// <summary>
	/// ShootBulletStraight reads none of these fields. It waits a fixed 1 s before firing.
	/// </summary>
	private void SetShootParameter()
	{
		this.enemy._bulletAmmo = 1;
		this.enemy._shootCountDown = 4f;
		this.enemy._shootDelay = 1f;
		this.enemy.StartShootCoroutine(this.ShootBulletStraight());
	}

	/// <summary>
	/// ShootBulletPatternD waits a fixed 3.5 s and then sets _bulletAmmo to 2 itself.
	/// </summary>
	private void SetShootParameterD()
	{
		this.enemy._bulletAmmo = 1;
		this.enemy._shootCountDown = 4f;
		this.enemy._shootDelay = 1f;
		this.enemy.StartShootCoroutine(this.ShootBulletPatternD());
	}

	public void setPath(int type)
	{
		// Stopping existing tweens first keeps the new path from running alongside an earlier one
		// on the same object.
		iTween.Stop(this.enemy.gameObject);
		// A _lv outside 1–3 selects nothing. Because the tween was already stopped, the enemy then
		// stands still and does not shoot.
		switch (this.enemy._lv)
		{
		case 1:
			this.setPathA(type);
			break;
		case 2:
			this.setPathB(type);
			break;
		case 3:
			this.setPathB(type);
			break;
		}
	}

	private void setPathA(int type)
	{
		int time = UnityEngine.Random.Range(5, 10);
		// The random pick is overwritten, so paths a and b always take 10 s.
		time = 10;
		// The shooting coroutine starts just before each tween, so its waits count from state
		// entry. A type outside 0–3 starts neither a tween nor shooting.
		switch (type)
		{
		case 0:
			this.SetShootParameterB();
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyA1-a"),
				"time",
				time,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		case 1:
			this.SetShootParameterB();
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyA1-b"),
				"time",
				time,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		case 2:
			this.SetShootParameter();
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyA1-c"),
				"time",
				5,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		case 3:
			this.SetShootParameter();
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyA1-d"),
				"time",
				5,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		}
	}

	/// <summary>
	/// Same layout as setPathA but on the A2 paths. Types 2 and 3 use the slower 15 s paths with
	/// the eight-bullet pattern D.
	/// </summary>
	private void setPathB(int type)
	{
		int time = UnityEngine.Random.Range(5, 10);
		time = 10;
		switch (type)
		{
		case 0:
			this.SetShootParameterB();
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyA2-a"),
				"time",
				time,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		case 1:
			this.SetShootParameterB();
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyA2-b"),
				"time",
				time,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		case 2:
			this.SetShootParameterD();
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyA2-c"),
				"time",
				15,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		case 3:
			this.SetShootParameterD();
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyA2-d"),
				"time",
				15,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		}
	}

	public void removeItween()
	{
	}

	public override void OnExit()
	{
	}

	public override void OnUpdate()
	{
	}

	public override void OnCoroutineUpdate()
	{
	}

	/// <summary>
	/// Fires two bullets from the enemy's centre at rotation z ±5. The &gt;= 0 test gives
	/// _bulletAmmo + 1 rounds, so ammo 1 gives two rounds spaced by _shootDelay.
	/// </summary>
	private IEnumerator ShootBulletx()
	{
		yield return new TTCoroutineManager.WaitForSeconds(this.enemy._shootCountDown);
		while (this.enemy._bulletAmmo >= 0)
		{
			if (!this.enemy.isDead)
			{
				this.enemy.PlayShootSfx(1);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position, new Vector3(0f, 0f, 5f), this.enemy._bulletType, this.enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position, new Vector3(0f, 0f, -5f), this.enemy._bulletType, this.enemy._bulletSpeed);
			}
			this.enemy._bulletAmmo--;
			yield return new TTCoroutineManager.WaitForSeconds(this.enemy._shootDelay);
		}
		yield break;
	}

	/// <summary>
	/// After 3.5 s it fires three rounds 0.5 s apart. Each round has eight bullets in mirrored
	/// pairs: offsets ±15 at ±25° and ±5°, and offsets ±45 at ±35° and ±15°. The loops are counted
	/// by the locals magz and bullet, not by the enemy fields set here.
	/// </summary>
	private IEnumerator ShootBulletPatternD()
	{
		yield return new TTCoroutineManager.WaitForSeconds(3.5f);
		int magz = 1;
		int bullet = 3;
		this.enemy._bulletMagz = 1f;
		this.enemy._bulletAmmo = 2;
		UnityEngine.Debug.Log("Start Shooting Bullet " + this.enemy._id);
		int rnd = 0;
		while (magz > 0)
		{
			if (this.enemy.isDead)
			{
				break;
			}
			// Both loops test isDead, so death stops the pattern between rounds rather than after
			// all three.
			while (bullet > 0 && !this.enemy.isDead)
			{
				if (!this.enemy.isDead)
				{
					this.enemy.PlayShootSfx(1);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-15f, 0f, 0f), new Vector3(0f, 0f, -25f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(15f, 0f, 0f), new Vector3(0f, 0f, 25f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-45f, 0f, 0f), new Vector3(0f, 0f, -35f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(45f, 0f, 0f), new Vector3(0f, 0f, 35f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-15f, 0f, 0f), new Vector3(0f, 0f, -5f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(15f, 0f, 0f), new Vector3(0f, 0f, 5f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-45f, 0f, 0f), new Vector3(0f, 0f, -15f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(45f, 0f, 0f), new Vector3(0f, 0f, 15f), this.enemy._bulletType, this.enemy._bulletSpeed);
				}
				bullet--;
				// The wait also follows the last round, so three rounds take about 1.5 s before
				// the outer loop ends.
				yield return new TTCoroutineManager.WaitForSeconds(0.5f);
			}
			magz--;
			UnityEngine.Debug.Log("Start Shooting Bullet _bulletMagz " + this.enemy._id + " magz =" + magz);
		}
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		yield break;
	}

	/// <summary>
	/// After 1 s it fires three rounds 0.1 s apart. Each round has six bullets whose angle grows
	/// with the offset: ±15 → ±5°, ±30 → ±15°, ±45 → ±25°. This makes a widening fan.
	/// </summary>
	private IEnumerator ShootBulletStraight()
	{
		yield return new TTCoroutineManager.WaitForSeconds(1f);
		int magz = 1;
		int bullet = 3;
		int rnd = 0;
		while (magz > 0)
		{
			if (this.enemy.isDead)
			{
				break;
			}
			while (bullet > 0 && !this.enemy.isDead)
			{
				this.enemy.PlayShootSfx(1);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-15f, 0f, 0f), new Vector3(0f, 0f, -5f), this.enemy._bulletType, this.enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(15f, 0f, 0f), new Vector3(0f, 0f, 5f), this.enemy._bulletType, this.enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-30f, 0f, 0f), new Vector3(0f, 0f, -15f), this.enemy._bulletType, this.enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(30f, 0f, 0f), new Vector3(0f, 0f, 15f), this.enemy._bulletType, this.enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-45f, 0f, 0f), new Vector3(0f, 0f, -25f), this.enemy._bulletType, this.enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(45f, 0f, 0f), new Vector3(0f, 0f, 25f), this.enemy._bulletType, this.enemy._bulletSpeed);
				yield return new TTCoroutineManager.WaitForSeconds(0.1f);
				bullet--;
			}
			magz--;
		}
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		yield break;
	}

	/// <summary>
	/// After 5.5 s it fires three rounds 0.1 s apart. Each round has four bullets: offsets ±15 at
	/// ±5° and ±45 at ±15°.
	/// </summary>
	private IEnumerator ShootBullet()
	{
		yield return new TTCoroutineManager.WaitForSeconds(5.5f);
		int magz = 1;
		int bullet = 3;
		this.enemy._bulletMagz = 1f;
		this.enemy._bulletAmmo = 3;
		UnityEngine.Debug.Log("Start Shooting Bullet " + this.enemy._id);
		int rnd = 0;
		while (magz > 0)
		{
			if (this.enemy.isDead)
			{
				break;
			}
			while (bullet > 0 && !this.enemy.isDead)
			{
				if (!this.enemy.isDead)
				{
					this.enemy.PlayShootSfx(1);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-15f, 0f, 0f), new Vector3(0f, 0f, -5f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(15f, 0f, 0f), new Vector3(0f, 0f, 5f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-45f, 0f, 0f), new Vector3(0f, 0f, -15f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(45f, 0f, 0f), new Vector3(0f, 0f, 15f), this.enemy._bulletType, this.enemy._bulletSpeed);
				}
				bullet--;
				yield return new TTCoroutineManager.WaitForSeconds(0.1f);
			}
			magz--;
			UnityEngine.Debug.Log("Start Shooting Bullet _bulletMagz " + this.enemy._id + " magz =" + magz);
		}
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		yield break;
	}
}
