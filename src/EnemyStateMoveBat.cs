/*
 * Bat movement state. On entry it starts a 10 s ease-in-out iTween path, pathEnemyD1-a or -b
 * depending on moveType, and then arms a shooting coroutine through the enemy. SetShootParameter
 * writes ammo, countdown and delay into the enemy, and ShootBullet reads them back. With these
 * values it waits 4 s and fires a single aimed volley of three bullets.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyStateMoveBat : FSMState
{
	private bool _inPosition;

	private Bezier bz;

	private float t;

	[NonSerialized]
	public EnemyClass enemy;

	public EnemyStateMoveBat()
	{
	}

	public override void OnEnter()
	{
		this.setPath(this.enemy.moveType);
		this.SetShootParameter();
	}

	private void SetShootParameter()
	{
		// These fields are written before the coroutine is started because ShootBullet reads them
		// when it runs.
		this.enemy._bulletAmmo = 1;
		this.enemy._shootCountDown = 4f;
		this.enemy._shootDelay = 0.5f;
		this.enemy.StartShootCoroutine(this.ShootBullet());
	}

	public void setPath(int type)
	{
		switch (type)
		{
		case 0:
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathEnemyD1-a"),
				"time",
				10,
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
				iTweenPath.GetPath("pathEnemyD1-b"),
				"time",
				10,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		}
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

	private IEnumerator ShootBullet()
	{
		yield return new TTCoroutineManager.WaitForSeconds(this.enemy._shootCountDown);
		// Runs one volley per unit of ammo. Ammo is decremented even when the enemy is dead, so
		// the loop still ends.
		while (this.enemy._bulletAmmo > 0)
		{
			if (!this.enemy.isDead)
			{
				this.enemy.PlayShootSfx(1);
				GameObject heroObj = heroClass.Instance.gameObject;
				float xd = heroObj.transform.position.x - this.enemy.transform.position.x;
				float yd = heroObj.transform.position.y - this.enemy.transform.position.y;
				// Gets the angle from the enemy to the hero in radians, converted to degrees.
				// Example: if the hero is straight below, xd is 0 and yd is negative, so the angle
				// is −90° and the rotation z becomes −90 + 90 = 0.
				float angle = Mathf.Atan2(yd, xd);
				float deg = angle * 180f / Mathf.PI;
				// The three bullets start at x offsets −30, +30 and 0 with the same rotation, so
				// they fly parallel.
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(-30f, 0f, 0f), new Vector3(0f, 0f, deg + 90f), this.enemy._bulletType, this.enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(30f, 0f, 0f), new Vector3(0f, 0f, deg + 90f), this.enemy._bulletType, this.enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position + new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, deg + 90f), this.enemy._bulletType, this.enemy._bulletSpeed);
			}
			this.enemy._bulletAmmo--;
			yield return new TTCoroutineManager.WaitForSeconds(this.enemy._shootDelay);
		}
		yield break;
	}
}
