/*
 * Runs a boss movement phase. On entry it picks one of two iTween paths at random and starts a
 * matching bullet-pattern coroutine on the boss, so movement and firing run side by side. Variant
 * A follows Boss3Movement1 for 20 seconds and runs ShootBullet, which repeats a 13-bullet fan, an
 * 11-bullet spread and the fan again, taking its delays and reload time from the boss. Variant B
 * follows Boss3Movement2 for 16 seconds and runs ShootBulletB, which repeats three fixed volley
 * bursts with hard-coded pauses. All pattern counters live in the boss's fields (_bulletMagz,
 * _bulletAmmo, _shootCountDown, _shootDelay), so each setup method writes them before its
 * coroutine reads them.
 */
using System.Collections;
using UnityEngine;
using System;

[System.Serializable]
public class Boss3StateMovementPattern : FSMState {
	/// <summary>
	/// Owning boss, excluded from serialization, so it must be assigned at runtime before OnEnter;
	/// every method here dereferences it.
	/// </summary>
	[NonSerialized]
	public BossClass boss;
	private pumpkin.display.MovieClip mvAttack;

	public Boss3StateMovementPattern ()
	{
	}

	public override void OnEnter()
	{
		// Also reset at the start of each shoot coroutine; with 9999 the outer firing loop runs
		// 9999 cycles before it ends on its own.
		boss._bulletMagz = 9999;
		// The int overload of Range excludes its upper bound, so rnd is 0 or 1 with equal odds and
		// exactly one case runs.
		int rnd = UnityEngine.Random.Range(0, 2);
		switch (rnd) {
		case 0:
			// The boss follows Boss3Movement1 in 20 seconds with sine ease-in-out; when the path
			// ends, iTween sends the OnPathComplete message to the boss's GameObject.
			iTween.MoveTo (boss.gameObject, iTween.Hash ("path", iTweenPath.GetPath ("Boss3Movement1"), "time", 20, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));
			SetShootParameter ();
			break;
		case 1:
			// Second variant: a shorter 16-second path paired with pattern B.
			iTween.MoveTo (boss.gameObject, iTween.Hash ("path", iTweenPath.GetPath ("Boss3Movement2"), "time", 16, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));
			SetShootParameterB();
			break;
		}
	}

	/// <summary>
	/// Loads pattern A's timing into the boss and restarts shooting: 3 opening volleys, 2.2 s
	/// before the first shot, 0.1 s between volleys.
	/// </summary>
	private void SetShootParameter()
	{
		boss._bulletAmmo = 3;
		boss._shootCountDown = 2.2f;
		boss._shootDelay = 0.1f;
		// Stops every coroutine on the boss component, not only earlier shooting, so no previous
		// pattern keeps firing next to the new one; it must come before the start call or the new
		// coroutine would be stopped too.
		boss.StopAllCoroutines ();
		boss.StartShootCoroutine (ShootBullet ());
	}

	/// <summary>
	/// Pattern B setup. ShootBulletB sets its own ammo count and uses fixed waits, so the 1 s
	/// countdown is the only value here that it reads.
	/// </summary>
	private void SetShootParameterB()
	{
		boss._bulletAmmo = 4;
		boss._shootCountDown = 1f;
		boss._shootDelay = 0.1f;
		boss.StopAllCoroutines ();
		boss.StartShootCoroutine (ShootBulletB ());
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

	}

	/// <summary>
	/// Pattern A. Each outer cycle fires a 13-bullet fan _bulletAmmo times, an 11-bullet spread
	/// four times, the fan three more times, then waits _reloadTime. Example: on the first cycle
	/// _bulletAmmo is 3 from SetShootParameter, so the cycle fires 3×13 + 4×11 + 3×13 = 122 bullets
	/// over 10 volleys.
	/// </summary>
	private IEnumerator ShootBullet()
	{
		// Opening delay: _shootCountDown seconds (2.2 s as set by SetShootParameter), with a
		// boss._sync() yield before and after.
		yield return boss._sync ();
		yield return new WaitForSeconds(boss._shootCountDown);
		yield return boss._sync ();
		// Overwrites whatever _bulletMagz holds after the countdown, so the cycle count does not
		// depend on OnEnter.
		boss._bulletMagz = 9999;
		int rnd = 0;
		while (boss._bulletMagz > 0) {
			// Burst 1 runs _bulletAmmo volleys: 3 on the first cycle, then the value of 3 to 5
			// drawn at the end of each cycle.
			while (boss._bulletAmmo > 0) {
				// When the boss is dead the volley spawns nothing, but ammo is still spent and the
				// waits still run, so the pattern keeps its timing and still ends by count.
				if (!boss.isDead)
				{
					boss.PlayShootSfx (1);
					// Each fan spawns 13 bullets at the boss's current position, so the shots
					// follow it along the path. The x offsets 0, ±5, ±10, ±20, ±30, ±50 and ±60
					// pair with z values 0, ±5, ±10, ±15, ±20, ±25 and ±30 in the second vector,
					// with matching signs.
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-5, 0, 0), new Vector3 (0, 0, -5), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (0, 0, 0), new Vector3 (0, 0, 0), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (5, 0, 0), new Vector3 (0, 0, 5), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-10, 0, 0), new Vector3 (0, 0, -10), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-20, 0, 0), new Vector3 (0, 0, -15), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-30, 0, 0), new Vector3 (0, 0, -20), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-50, 0, 0), new Vector3 (0, 0, -25), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-60, 0, 0), new Vector3 (0, 0, -30), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (10, 0, 0), new Vector3 (0, 0, 10), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (20, 0, 0), new Vector3 (0, 0, 15), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (30, 0, 0), new Vector3 (0, 0, 20), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (50, 0, 0), new Vector3 (0, 0, 25), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (60, 0, 0), new Vector3 (0, 0, 30), boss._bulletType, boss._bulletSpeed);
				}
				// Decrement after the volley, then sync and wait _shootDelay (0.1 s) before the
				// next volley or burst.
				boss._bulletAmmo -= 1;
				yield return boss._sync ();
				yield return new WaitForSeconds (boss._shootDelay);
			}
			// Burst 2 always has exactly four volleys, whatever burst 1 used.
			boss._bulletAmmo = 4;
			while (boss._bulletAmmo > 0) {
				if (!boss.isDead)
				{
					boss.PlayShootSfx (1);
					// Spread of 11 bullets: three from the centre with z of −2.5, 0 and 2.5, then
					// pairs at x ±5, ±10, ±15 and ±20 whose z is twice the offset. For example, x
					// −15 gets z −30.
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (0, 0, 0), new Vector3 (0, 0, -2.5f), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (0, 0, 0), new Vector3 (0, 0, 0), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (0, 0, 0), new Vector3 (0, 0, 2.5f), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-5, 0, 0), new Vector3 (0, 0, -10), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-10, 0, 0), new Vector3 (0, 0, -20), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-15, 0, 0), new Vector3 (0, 0, -30), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-20, 0, 0), new Vector3 (0, 0, -40), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (5, 0, 0), new Vector3 (0, 0, 10), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (10, 0, 0), new Vector3 (0, 0, 20), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (15, 0, 0), new Vector3 (0, 0, 30), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (20, 0, 0), new Vector3 (0, 0, 40), boss._bulletType, boss._bulletSpeed);
				}
				boss._bulletAmmo -= 1;
				yield return boss._sync ();
				yield return new WaitForSeconds (boss._shootDelay);
			}
			// Burst 3 repeats the burst-1 fan for exactly three volleys.
			boss._bulletAmmo = 3;
			while (boss._bulletAmmo > 0) {
				if (!boss.isDead)
				{
					boss.PlayShootSfx (1);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-5, 0, 0), new Vector3 (0, 0, -5), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (0, 0, 0), new Vector3 (0, 0, 0), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (5, 0, 0), new Vector3 (0, 0, 5), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-10, 0, 0), new Vector3 (0, 0, -10), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-20, 0, 0), new Vector3 (0, 0, -15), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-30, 0, 0), new Vector3 (0, 0, -20), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-50, 0, 0), new Vector3 (0, 0, -25), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-60, 0, 0), new Vector3 (0, 0, -30), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (10, 0, 0), new Vector3 (0, 0, 10), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (20, 0, 0), new Vector3 (0, 0, 15), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (30, 0, 0), new Vector3 (0, 0, 20), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (50, 0, 0), new Vector3 (0, 0, 25), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (60, 0, 0), new Vector3 (0, 0, 30), boss._bulletType, boss._bulletSpeed);
				}
				boss._bulletAmmo -= 1;
				yield return boss._sync ();
				yield return new WaitForSeconds (boss._shootDelay);
			}
			boss._bulletMagz -= 1;
			// The int Range excludes 6, so the next cycle's first burst has 3, 4 or 5 volleys.
			rnd = UnityEngine.Random.Range (3, 6);
			boss._bulletAmmo = rnd;
			yield return boss._sync ();
			// Waits _reloadTime seconds, read from the boss; this state never sets that value.
			yield return new WaitForSeconds (boss._reloadTime);
		}
	}

	/// <summary>
	/// Pattern B. Each outer cycle fires three bursts of three volleys each: a 9-bullet line, then
	/// two mirrored 8-bullet spreads, 75 bullets per cycle. The waits are hard-coded: 0.1 s between
	/// volleys, 0.3 s between bursts and 1 s after the last burst, about 2.5 s per cycle plus the
	/// _sync yields.
	/// </summary>
	private IEnumerator ShootBulletB()
	{
		yield return boss._sync ();
		// Waits _shootCountDown (1 s as set by SetShootParameterB) before the first volley.
		yield return new WaitForSeconds(boss._shootCountDown);
		yield return boss._sync ();
		boss._bulletMagz = 9999;
		// Sets the first burst to three volleys regardless of the value SetShootParameterB stored.
		boss._bulletAmmo = 3;
		int rnd = 0;
		while (boss._bulletMagz > 0) {
			while (boss._bulletAmmo > 0) {
				if (!boss.isDead)
				{
					boss.PlayShootSfx (1);
					// Line of 9 bullets at x offsets 0, ±30, ±90, ±120 and ±150. The inner three
					// get z 0, the outer left three get z −10 and the outer right three get z 10.
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (0, 0, 0), new Vector3 (0, 0, 0), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-30, 0, 0), new Vector3 (0, 0, 0), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (30, 0, 0), new Vector3 (0, 0, 0), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-120, 0, 0), new Vector3 (0, 0, -10), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-90, 0, 0), new Vector3 (0, 0, -10), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-150, 0, 0), new Vector3 (0, 0, -10), boss._bulletType, boss._bulletSpeed);

					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (120, 0, 0), new Vector3 (0, 0, 10), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (90, 0, 0), new Vector3 (0, 0, 10), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (150, 0, 0), new Vector3 (0, 0, 10), boss._bulletType, boss._bulletSpeed);
				}
				boss._bulletAmmo -= 1;
				yield return boss._sync ();
				yield return new WaitForSeconds (0.1f);
			}
			// Refill to three volleys and pause 0.3 s before the next burst.
			boss._bulletAmmo = 3;
			yield return boss._sync ();
			yield return new WaitForSeconds (0.3f);
			while (boss._bulletAmmo > 0) {
				if (!boss.isDead)
				{
					boss.PlayShootSfx (1);
					// Mirrored pairs from x 0, ±10, ±20 and ±30 with z ±5, ±15, ±25 and ±35; the
					// first pair shares the centre and differs only in z.
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (0, 0, 0), new Vector3 (0, 0, -5), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (0, 0, 0), new Vector3 (0, 0, 5), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-10, 0, 0), new Vector3 (0, 0, -15), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (10, 0, 0), new Vector3 (0, 0, 15), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-20, 0, 0), new Vector3 (0, 0, -25), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (20, 0, 0), new Vector3 (0, 0, 25), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-30, 0, 0), new Vector3 (0, 0, -35), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (30, 0, 0), new Vector3 (0, 0, 35), boss._bulletType, boss._bulletSpeed);

				}
				boss._bulletAmmo -= 1;
				yield return boss._sync ();
				yield return new WaitForSeconds (0.1f);
			}
			boss._bulletAmmo = 3;
			yield return boss._sync ();
			yield return new WaitForSeconds (0.3f);
			while (boss._bulletAmmo > 0) {
				if (!boss.isDead)
				{
					boss.PlayShootSfx (1);
					// Same z values, ±5 to ±35, as the previous spread, but the x offsets are ±15,
					// ±30, ±45 and ±60, so each pair starts farther out.
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-15, 0, 0), new Vector3 (0, 0, -5), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (15, 0, 0), new Vector3 (0, 0, 5), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-30, 0, 0), new Vector3 (0, 0, -15), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (30, 0, 0), new Vector3 (0, 0, 15), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-45, 0, 0), new Vector3 (0, 0, -25), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (45, 0, 0), new Vector3 (0, 0, 25), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (-60, 0, 0), new Vector3 (0, 0, -35), boss._bulletType, boss._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger (boss.transform.position + new Vector3 (60, 0, 0), new Vector3 (0, 0, 35), boss._bulletType, boss._bulletSpeed);
				}
				boss._bulletAmmo -= 1;
				yield return boss._sync ();
				yield return new WaitForSeconds (0.1f);
			}
			// End of the cycle: one fewer cycle left, ammo reset to three for the next first
			// burst, then a fixed 1 s pause instead of _reloadTime.
			boss._bulletMagz -= 1;
			boss._bulletAmmo = 3;
			yield return boss._sync ();
			yield return new WaitForSeconds (1f);
		}
	}
}
