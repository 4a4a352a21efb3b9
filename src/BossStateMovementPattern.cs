/*
 * Runs three boss attack states for a finite-state machine: each state, on entering, starts the
 * boss along a named iTween path and launches a shooting coroutine that spawns bullets through
 * EventsManager.SpawnEnemyBulletTrigger. All three share their working state through fields on the
 * assigned BossClass (_bulletAmmo, _bulletMagz, _shootCountDown, _shootDelay), so the order
 * matters: OnEnter calls SetShootParameter, which writes those fields before the coroutine reads
 * them. The coroutine then waits the countdown and fires volleys in counted bursts and rounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// First boss pattern: an 8-second path plus a repeating round of three 8-bullet fan volleys, each
/// fired three times.
/// </summary>
[System.Serializable]
public class BossStateMovementPattern1 : FSMState
{
    /// <summary>
    /// Excluded from serialization, so it must be assigned at runtime before OnEnter; with it null,
    /// the first access to boss.gameObject throws.
    /// </summary>
    [System.NonSerialized]
    public BossClass boss;
    private pumpkin.display.MovieClip mvAttack;

    public BossStateMovementPattern1()
    {
        
    }

    public override void OnEnter()
    {
        // iTween moves the boss along the path named Boss1Movement1 over 8 seconds with sine
        // easing in and out, then calls OnPathComplete on the boss object. The shooting coroutine
        // runs independently of this tween.
        iTween.MoveTo(boss.gameObject, iTween.Hash("path", iTweenPath.GetPath("Boss1Movement1"), "time", 8, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));
        SetShootParameter();
    }
    /// <summary>
    /// Writes the shared shooting fields and starts ShootBullet. ShootBullet reads _shootCountDown
    /// (2.2 s) for its opening wait, then sets its own magazine and ammo counts.
    /// </summary>
    private void SetShootParameter()
    {
        boss._bulletAmmo = 1;
        boss._shootCountDown = 2.2f;
        boss._shootDelay = 0.5f;
        // Stops whatever coroutines the boss is running before this state's routine starts, so
        // shooting from a previous pattern does not overlap with this one.
        boss.StopAllCoroutines();
        boss.StartShootCoroutine (ShootBullet ());
    }

    /// <summary>
    /// Leaves the shooting coroutine running. The boss's coroutines are stopped only when a
    /// pattern's SetShootParameter runs next.
    /// </summary>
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
    /// Moves the boss down its own up axis while it is above _recycleArea and recycles it once it
    /// reaches or passes that height. Nothing moves while IsPause is set.
    /// </summary>
    private void UpdateMovement()
    {
        if (boss.IsPause)
            return;

        if (boss.transform.position.y > boss._recycleArea)
        {
           // The step is per call, not scaled by frame time: with GameController.Speed at 100,
           // each call moves the boss 100 / 20 = 5 units against transform.up.
           boss.transform.position += boss.transform.up * -1f * (GameController.Speed / 20f);
        }
        else
        {
            Debug.Log("Remove Enemy Outside Ingame camera");
            boss.Recycle();
        }
    }

    private IEnumerator ShootBulletx()
    {
        yield return boss._sync();
        yield return new WaitForSeconds(boss._shootCountDown);
        yield return boss._sync();
        while (boss._bulletAmmo > 0)
        {
            if (!boss.isDead)
            {
                boss.PlayShootSfx(1);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0, 0, 0), new Vector3(0, 0, 0), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-30, 0, 0), new Vector3(0, 0, 0), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(30, 0, 0), new Vector3(0, 0, 0), boss._bulletType, boss._bulletSpeed);
            }
            yield return boss._sync();
            yield return new WaitForSeconds(boss._shootDelay);
        }
    }

    /// <summary>
    /// One round fires three bursts. A wide fan goes three times, then a narrower fan three times,
    /// then the wide fan three times again. Volleys are 0.1 s apart, with 0.3 s between bursts and
    /// 1 s after the round. That is 72 bullets over about 2.5 s of waits per round.
    /// </summary>
    private IEnumerator ShootBullet()
    {
        yield return boss._sync();
        yield return new WaitForSeconds(boss._shootCountDown);
        yield return boss._sync();
        // Sets the round counter to 9999, so the outer loop keeps running up to 9999 rounds unless
        // the coroutine is stopped from outside.
        boss._bulletMagz = 9999;
        boss._bulletAmmo = 3;
        int rnd = 0;
        while (boss._bulletMagz > 0)
        {
            // Eight bullets in a fan. X offsets of ±15, ±30, ±45 and ±60 are paired with
            // second-vector z values of ∓5, ∓15, ∓25 and ∓35, negative on the left side and
            // positive on the right.
            while (boss._bulletAmmo > 0)
            {
                if (!boss.isDead)
                {
                    boss.PlayShootSfx(1);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-15, 0, 0), new Vector3(0, 0, -5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(15, 0, 0), new Vector3(0, 0, 5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-30, 0, 0), new Vector3(0, 0, -15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(30, 0, 0), new Vector3(0, 0, 15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-45, 0, 0), new Vector3(0, 0, -25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(45, 0, 0), new Vector3(0, 0, 25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-60, 0, 0), new Vector3(0, 0, -35), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(60, 0, 0), new Vector3(0, 0, 35), boss._bulletType, boss._bulletSpeed);
                }
                // The ammo count and the waits run even while the boss is dead. A dead boss keeps
                // the same timing and only skips the spawns.
                boss._bulletAmmo--;
                yield return boss._sync();
                yield return new WaitForSeconds(0.1f);
            }
            // Refills the burst counter to 3 before the next burst, since the inner loop leaves it
            // at 0.
            boss._bulletAmmo = 3;
            yield return boss._sync();
            yield return new WaitForSeconds(0.3f);
            // A tighter fan: the innermost pair both sit at x 0 with z ±5, and the outer offsets
            // are ±10, ±25 and ±50.
            while (boss._bulletAmmo > 0)
            {
                if (!boss.isDead)
                {
                    boss.PlayShootSfx(1);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0, 0, 0), new Vector3(0, 0, -5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0, 0, 0), new Vector3(0, 0, 5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-10, 0, 0), new Vector3(0, 0, -15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(10, 0, 0), new Vector3(0, 0, 15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-25, 0, 0), new Vector3(0, 0, -25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(25, 0, 0), new Vector3(0, 0, 25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-50, 0, 0), new Vector3(0, 0, -35), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(50, 0, 0), new Vector3(0, 0, 35), boss._bulletType, boss._bulletSpeed);
                }
                boss._bulletAmmo--;
                yield return boss._sync();
                yield return new WaitForSeconds(0.1f);
            }
            boss._bulletAmmo = 3;
            yield return boss._sync();
            yield return new WaitForSeconds(0.3f);
            // Repeats the first burst's wide fan, so a round runs wide, narrow, wide.
            while (boss._bulletAmmo > 0)
            {
                if (!boss.isDead)
                {
                    boss.PlayShootSfx(1);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-15, 0, 0), new Vector3(0, 0, -5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(15, 0, 0), new Vector3(0, 0, 5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-30, 0, 0), new Vector3(0, 0, -15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(30, 0, 0), new Vector3(0, 0, 15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-45, 0, 0), new Vector3(0, 0, -25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(45, 0, 0), new Vector3(0, 0, 25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-60, 0, 0), new Vector3(0, 0, -35), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(60, 0, 0), new Vector3(0, 0, 35), boss._bulletType, boss._bulletSpeed);
                }
                boss._bulletAmmo--;
                yield return boss._sync();
                yield return new WaitForSeconds(0.1f);
            }
            // Ends one round: one fewer round left, ammo refilled to 3, and a 1 s pause before the
            // outer loop checks _bulletMagz again.
            boss._bulletMagz--;
            boss._bulletAmmo = 3;
            yield return boss._sync();
            yield return new WaitForSeconds(1f);
        }//end while magz
    }
}

/// <summary>
/// Second boss pattern: same structure as the first, but on path Boss1Movement2 and with a
/// different opening burst.
/// </summary>
[System.Serializable]
public class BossStateMovementPattern2 : FSMState
{
    [System.NonSerialized]
    public BossClass boss;
    
    public BossStateMovementPattern2()
    {
        
    }

    public override void OnEnter()
    {
        // Same 8-second eased iTween move as the first pattern, along the path named
        // Boss1Movement2, also calling OnPathComplete at the end.
        iTween.MoveTo(boss.gameObject, iTween.Hash("path", iTweenPath.GetPath("Boss1Movement2"), "time", 8, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));
        SetShootParameter();
    }
    /// <summary>
    /// Sets a shorter 1 s opening countdown before ShootBullet starts. ShootBullet later overwrites
    /// _bulletAmmo with its own value.
    /// </summary>
    private void SetShootParameter()
    {
        boss._bulletAmmo = 2;
        boss._shootCountDown = 1f;
        boss._shootDelay = 0.4f;
        boss.StopAllCoroutines();
        boss.StartShootCoroutine (ShootBullet ());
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
           boss.transform.position += boss.transform.up * -1f * (GameController.Speed / 20f);
        }
        else
        {
            Debug.Log("Remove Enemy Outside Ingame camera");
            boss.Recycle();
        }
    }

    private IEnumerator ShootBulletx()
    {
        yield return boss._sync();
        yield return new WaitForSeconds(boss._shootCountDown);
        yield return boss._sync();
        while (boss._bulletAmmo > 0)
        {
            if (!boss.isDead)
            {
                boss.PlayShootSfx(1);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0, 0, 0), new Vector3(0, 0, 0), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-30, 0, 0), new Vector3(0, 0, 0), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(30, 0, 0), new Vector3(0, 0, 0), boss._bulletType, boss._bulletSpeed);
            }
            yield return boss._sync();
            yield return new WaitForSeconds(boss._shootDelay);
        }
    }
    /// <summary>
    /// Per round: three volleys of the split burst, three of the tight fan and three of the wide
    /// fan. That is 27 + 24 + 24 = 75 bullets, with the same 0.1 s, 0.3 s and 1 s waits as pattern
    /// 1.
    /// </summary>
    private IEnumerator ShootBullet()
    {
        yield return boss._sync();
        yield return new WaitForSeconds(boss._shootCountDown);
        yield return boss._sync();
        boss._bulletMagz = 9999;
        boss._bulletAmmo = 3;
        int rnd = 0;
        while (boss._bulletMagz > 0)
        {
            while (boss._bulletAmmo > 0)
            {
                if (!boss.isDead)
                {
                    boss.PlayShootSfx(1);
                    // Three bullets at x 0 and ±30 with a zero second vector. Each side also gets
                    // a cluster at 90, 120 and 150 units out, using z −10 on the left and +10 on
                    // the right.
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0, 0, 0), new Vector3(0, 0, 0), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-30, 0, 0), new Vector3(0, 0, 0), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(30, 0, 0), new Vector3(0, 0, 0), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-120, 0, 0), new Vector3(0, 0, -10), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-90, 0, 0), new Vector3(0, 0, -10), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-150, 0, 0), new Vector3(0, 0, -10), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(120, 0, 0), new Vector3(0, 0, 10), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(90, 0, 0), new Vector3(0, 0, 10), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(150, 0, 0), new Vector3(0, 0, 10), boss._bulletType, boss._bulletSpeed);
                }
                boss._bulletAmmo--;
                yield return boss._sync();
                yield return new WaitForSeconds(0.1f);
            }
            boss._bulletAmmo = 3;
            yield return boss._sync();
            yield return new WaitForSeconds(0.3f);
            // Same tight fan as the middle burst of pattern 1.
            while (boss._bulletAmmo > 0)
            {
                if (!boss.isDead)
                {
                    boss.PlayShootSfx(1);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0, 0, 0), new Vector3(0, 0, -5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0, 0, 0), new Vector3(0, 0, 5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-10, 0, 0), new Vector3(0, 0, -15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(10, 0, 0), new Vector3(0, 0, 15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-25, 0, 0), new Vector3(0, 0, -25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(25, 0, 0), new Vector3(0, 0, 25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-50, 0, 0), new Vector3(0, 0, -35), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(50, 0, 0), new Vector3(0, 0, 35), boss._bulletType, boss._bulletSpeed);
                }
                boss._bulletAmmo--;
                yield return boss._sync();
                yield return new WaitForSeconds(0.1f);
            }
            boss._bulletAmmo = 3;
            yield return boss._sync();
            yield return new WaitForSeconds(0.3f);
            // Same wide fan as the outer bursts of pattern 1.
            while (boss._bulletAmmo > 0)
            {
                if (!boss.isDead)
                {
                    boss.PlayShootSfx(1);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-15, 0, 0), new Vector3(0, 0, -5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(15, 0, 0), new Vector3(0, 0, 5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-30, 0, 0), new Vector3(0, 0, -15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(30, 0, 0), new Vector3(0, 0, 15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-45, 0, 0), new Vector3(0, 0, -25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(45, 0, 0), new Vector3(0, 0, 25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-60, 0, 0), new Vector3(0, 0, -35), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(60, 0, 0), new Vector3(0, 0, 35), boss._bulletType, boss._bulletSpeed);
                }
                boss._bulletAmmo--;
                yield return boss._sync();
                yield return new WaitForSeconds(0.1f);
            }
            // Closes a round exactly as pattern 1 does, counting down from the 9999 set before the
            // loop.
            boss._bulletMagz--;
            boss._bulletAmmo = 3;
            yield return boss._sync();
            yield return new WaitForSeconds(1f);
        }//end while magz
    }

}

/// <summary>
/// Third boss pattern: a limited attack of three rounds that ends on its own once _bulletMagz
/// reaches 0.
/// </summary>
[System.Serializable]
public class BossStateMovementPattern3 : FSMState
{
    [System.NonSerialized]
    public BossClass boss;

    public BossStateMovementPattern3()
    {
        
    }

    public override void OnEnter()
    {
        // Moves along Boss1Movement3 with the same 8-second timing and easing as the other
        // patterns.
        iTween.MoveTo(boss.gameObject, iTween.Hash("path", iTweenPath.GetPath("Boss1Movement3"), "time", 8, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));
        SetShootParameter();
    }
    private void SetShootParameter()
    {
        // Here _bulletMagz comes from this method rather than from ShootBullet, so the 3 written
        // here is the number of rounds fired. The 3 ammo is replaced by 4 once the countdown ends.
        boss._bulletMagz = 3;
        boss._bulletAmmo = 3;
        boss._shootCountDown = 2f;
        boss._shootDelay = 0.2f;
        boss.StopAllCoroutines();
        boss.StartShootCoroutine (ShootBullet ());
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
           boss.transform.position += boss.transform.up * -1f * (GameController.Speed / 20f);
        }
        else
        {
            Debug.Log("Remove Enemy Outside Ingame camera");
            boss.Recycle();
        }
    }

    /// <summary>
    /// Worked through: wait 2 s, then for each of 3 rounds fire 4 tight-fan volleys of 8 bullets,
    /// 0.2 s apart, then wait _reloadTime. That totals 3 × 4 × 8 = 96 bullets, after which the
    /// coroutine returns.
    /// </summary>
    private IEnumerator ShootBullet()
    {
        yield return boss._sync();
        yield return new WaitForSeconds(boss._shootCountDown);
        yield return boss._sync();
        // Each round holds 4 volleys, not the 3 written in SetShootParameter, because this
        // assignment runs after the countdown.
        boss._bulletAmmo = 4;
        while (boss._bulletMagz > 0)
        {
            while (boss._bulletAmmo > 0)
            {
                if (!boss.isDead)
                {
                    boss.PlayShootSfx(1);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0, 0, 0), new Vector3(0, 0, -5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0, 0, 0), new Vector3(0, 0, 5), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-10, 0, 0), new Vector3(0, 0, -15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(10, 0, 0), new Vector3(0, 0, 15), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-25, 0, 0), new Vector3(0, 0, -25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(25, 0, 0), new Vector3(0, 0, 25), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-50, 0, 0), new Vector3(0, 0, -35), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(50, 0, 0), new Vector3(0, 0, 35), boss._bulletType, boss._bulletSpeed);
                }
                boss._bulletAmmo--;
                yield return boss._sync();
                // Uses the configurable _shootDelay (0.2 s here) between volleys instead of the
                // fixed 0.1 s of the other patterns.
                yield return new WaitForSeconds(boss._shootDelay);
            }
            // After the third round, _bulletMagz is 0 and the outer loop exits. The refill to 4
            // then goes unused.
            boss._bulletMagz--;
            boss._bulletAmmo = 4;
            yield return boss._sync();
            // The pause between rounds comes from _reloadTime on the boss, which none of this
            // state's own code sets.
            yield return new WaitForSeconds(boss._reloadTime);
        }//end while magz
    }
}
