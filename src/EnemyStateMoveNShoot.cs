/*
 * Move-and-shoot state. On each OnUpdate it moves the enemy along −transform.up at the global
 * GameController.Speed until its y reaches _recycleArea, and then recycles it. Movement is skipped
 * while the enemy reports IsPause. On entry it starts a coroutine that waits 0.5 s and fires one
 * bullet with rotation 0 from the enemy's position.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnemyStateMoveNShoot : FSMState
{
	[NonSerialized]
	public EnemyClass enemy;

	public EnemyStateMoveNShoot()
	{
	}

	public override void OnEnter()
	{
		this.SetShootParameter();
	}

	private void SetShootParameter()
	{
		this.enemy._bulletAmmo = 1;
		this.enemy._shootCountDown = 0.5f;
		this.enemy._shootDelay = 3f;
		this.enemy.StartShootCoroutine(this.ShootBullet());
	}

	public override void OnExit()
	{
	}

	public override void OnUpdate()
	{
		this.UpdateMovement();
	}

	public override void OnCoroutineUpdate()
	{
	}

	private void UpdateMovement()
	{
		if (this.enemy.IsPause)
		{
			return;
		}
		if (this.enemy.transform.position.y > this.enemy._recycleArea)
		{
			// Multiplying by Time.deltaTime makes the speed per second. Example: Speed 100 at
			// deltaTime 0.02 moves 2 units in that frame.
			this.enemy.transform.position += this.enemy.transform.up * -1f * (GameController.Speed * Time.deltaTime);
		}
		else
		{
			this.enemy.RecycleEnemy();
		}
	}

	private IEnumerator ShootBullet()
	{
		yield return new TTCoroutineManager.WaitForSeconds(this.enemy._shootCountDown);
		while (this.enemy._bulletAmmo > 0)
		{
			if (!this.enemy.isDead)
			{
				this.enemy.PlayShootSfx(1);
				EventsManager.SpawnEnemyBulletTrigger(this.enemy.transform.position, new Vector3(0f, 0f, 0f), this.enemy._bulletType, this.enemy._bulletSpeed);
			}
			this.enemy._bulletAmmo--;
			// With ammo 1 there is a single shot, followed by the 3 s delay and a final 0.01 s
			// wait before the coroutine ends.
			yield return new TTCoroutineManager.WaitForSeconds(this.enemy._shootDelay);
		}
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		yield break;
	}
}
