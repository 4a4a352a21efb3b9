/*
 * Circling state. On entry it picks a path set by _lv (1 → setPathA, 2 and 3 → setPathB), starts a
 * 12 s ease-in-out iTween along a path chosen by moveType, and then starts shooting. setPathA
 * pairs with ShootBullet, which reads the ammo, countdown and delay written by SetShootParameter.
 * setPathB pairs with ShootBulletB, which uses fixed waits and counts.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyStateMoveInCircle : FSMState
{
	private bool _inPosition;

	private Bezier bz;

	private float t;

	[NonSerialized]
	public EnemyClass enemy;

	public EnemyStateMoveInCircle()
	{
	}

	public override void OnEnter()
	{
		this.setPath(this.enemy.moveType);
	}

	/// <summary>
	/// With ammo 2, countdown 4 and delay 2, ShootBullet waits 4 s and then fires two volleys 2 s
	/// apart.
	/// </summary>
	private void SetShootParameter()
	{
		this.enemy._bulletAmmo = 2;
		this.enemy._shootCountDown = 4f;
		this.enemy._shootDelay = 2f;
		this.enemy.StartShootCoroutine(this.ShootBullet());
	}

	/// <summary>
	/// Writes no fields, because ShootBulletB sets its own magazine and ammo values.
	/// </summary>
	private void SetShootParameterB()
	{
		this.enemy.StartShootCoroutine(this.ShootBulletB());
	}

	public void setPath(int type)
	{
		// A _lv outside 1–3 starts neither a path nor shooting.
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

	public void setPathA(int type)
	{
		switch (type)
		{
		case 0:
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyB1-a"),
				"time",
				12,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		case 1:
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyB1-b"),
				"time",
				12,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		}
		// Shooting is started after the switch, so it begins even when moveType matches neither
		// case and no tween runs.
		this.SetShootParameter();
	}

	public void setPathB(int type)
	{
		switch (type)
		{
		// Type 0 reuses pathEnemyB1-a from setPathA. Only type 1 switches to a B2 path.
		case 0:
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyB1-a"),
				"time",
				12,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		case 1:
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyB2-b"),
				"time",
				12,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		}
		this.SetShootParameterB();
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
	/// After 3.5 s it fires three rounds 0.5 s apart. Each round has eleven bullets. Three fly
	/// straight (rotation 0) from x −50, +50 and 0. The other eight use the same mirrored ±15/±45
	/// pairs as pattern D. The loops count locals, not the _bulletAmmo set here.
	/// </summary>
	private IEnumerator ShootBulletB()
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
			while (bullet > 0 && !this.enemy.isDead)
			{
				if (!this.enemy.isDead)
				{
					this.enemy.PlayShootSfx(1);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-50f, 0f, 0f), new Vector3(0f, 0f, 0f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(50f, 0f, 0f), new Vector3(0f, 0f, 0f), this.enemy._bulletType, this.enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), this.enemy._bulletType, this.enemy._bulletSpeed);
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
				yield return new TTCoroutineManager.WaitForSeconds(0.5f);
			}
			magz--;
		}
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		yield break;
	}

	/// <summary>
	/// Each volley is three straight bullets from x −50, 0 and +50. Ammo is decremented even after
	/// death, so the loop always finishes.
	/// </summary>
	private IEnumerator ShootBullet()
	{
		yield return new TTCoroutineManager.WaitForSeconds(this.enemy._shootCountDown);
		while (this.enemy._bulletAmmo > 0)
		{
			if (!this.enemy.isDead)
			{
				this.enemy.PlayShootSfx(1);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-50f, 0f, 0f), new Vector3(0f, 0f, 0f), this.enemy._bulletType, this.enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(50f, 0f, 0f), new Vector3(0f, 0f, 0f), this.enemy._bulletType, this.enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), this.enemy._bulletType, this.enemy._bulletSpeed);
			}
			this.enemy._bulletAmmo--;
			yield return new TTCoroutineManager.WaitForSeconds(this.enemy._shootDelay);
		}
		yield break;
	}
}
