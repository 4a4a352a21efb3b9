/*
 * Entry state for a boss: moves it along the Boss1Entry iTween path over 8 seconds with sine
 * ease-in-out and stores its opening shooting values on the boss. OnEnter starts no shooting
 * coroutine.
 */
using System.Collections;
using UnityEngine;
using System;

[System.Serializable]
public class BossStateEntry : FSMState {
	[NonSerialized]
	public BossClass boss;
	public BossStateEntry ()
	{
	}

	public override void OnEnter()
	{
		// When the 8-second path ends, iTween sends the OnPathComplete message to the boss's
		// GameObject.
		iTween.MoveTo (boss.gameObject, iTween.Hash ("path", iTweenPath.GetPath ("Boss1Entry"), "time", 8, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));
		SetShootParameter ();
	}

	/// <summary>
	/// Writes one shot, 2.2 s before the first shot and 3 s between shots into the boss's shared
	/// fields, where later readers of those fields see them.
	/// </summary>
	private void SetShootParameter()
	{
		boss._bulletAmmo = 1;
		boss._shootCountDown = 2.2f;
		boss._shootDelay = 3;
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

	private void UpdateMovement()
	{
		if (boss.IsPause)
			return;

		if (boss.transform.position.y > boss._recycleArea)
		{
			boss.transform.position += boss.transform.up * -1 * (GameController.Speed / 20);
		}
		else
		{
			Debug.Log ("Remove Enemy Outside Ingame camera");
			boss.Recycle ();
		}
	}

	private IEnumerator ShootBullet()
	{
		yield return boss._sync ();
		yield return new WaitForSeconds(boss._shootCountDown);
		yield return boss._sync ();
		while (boss._bulletAmmo > 0) {
			if (!boss.isDead)
			{
				boss.PlayShootSfx (1);
				EventsManager.SpawnEnemyBulletTrigger (boss.transform.position, new Vector3 (0, 0, 0), boss._bulletType, boss._bulletSpeed);
			}
			yield return boss._sync ();
			yield return new WaitForSeconds (boss._shootDelay);
		}
	}
}
