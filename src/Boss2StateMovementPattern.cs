/*
 * Boss state that, on entry, randomly picks one of two named iTween paths for the boss and puts
 * the boss clip into its attack pose. On each update it watches for the attack swing: when the
 * boss clip is on frame 2 and its inner "attack" clip reaches frame 16, it plays the swing sounds
 * and starts one of two four-wave bullet spreads at random. These spreads run through the boss's
 * single shoot-coroutine slot. Every wave waits on the boss's _sync, so volleys stall while the
 * game is paused. When the path ends, iTween's oncomplete sends OnPathComplete to the boss
 * GameObject, which chooses the next state.
 */
using System;
using System.Collections;
using UnityEngine;
using pumpkin.display;

[Serializable]
public class Boss2StateMovementPattern : FSMState
{
    /// <summary>
    /// Owner, assigned in BossClass.InitFSM; it is excluded from serialization, so it stays null
    /// until InitFSM runs.
    /// </summary>
    [NonSerialized]
    public BossClass boss;
    /// <summary>
    /// Re-fetched from the boss clip's "attack" child on every update in which the boss is in its
    /// attack pose.
    /// </summary>
    private MovieClip mvAttack;
    private int _pattern;

    public Boss2StateMovementPattern()
    {
    }
    
    public override void OnEnter()
    {
        // The integer overload of Range excludes its upper bound, so this gives 0 or 1, matching
        // the two cases below.
        _pattern = UnityEngine.Random.Range( 0, 2 );
        switch ( _pattern )
        {
            case 0:
                // Path 1 runs for 20 seconds, and easeInOutSine slows the boss near both ends. The
                // oncomplete entry names the method iTween calls on the boss GameObject when the
                // path finishes.
                iTween.MoveTo( boss.gameObject, iTween.Hash( "path", iTweenPath.GetPath ("Boss2Movement1"), "time", 20 , "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete" ));
            
                this.SetShootParameter();
            break;

            case 1:
                // Path 2 is shorter, at 16 seconds. Otherwise it matches case 0.
                iTween.MoveTo( boss.gameObject, iTween.Hash( "path", iTweenPath.GetPath ("Boss2Movement2"), "time", 16 , "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete" ));

                this.SetShootParameterB();
            break;
        }
    }

    /// <summary>
    /// Stops every coroutine on the boss, including any running volley, a damage flash and pending
    /// _sync waits. It then calls GiantAttack, which puts the boss clip on frame 2, the frame
    /// OnUpdate watches. The ammo set here is replaced by 4 when a volley starts.
    /// </summary>
    private void SetShootParameter()
    {
        boss._bulletAmmo = 1;
        boss._shootCountDown = 2.2f;
        boss._shootDelay = 0.5f;
        boss.StopAllCoroutines();
        boss.GiantAttack();
    }

    /// <summary>
    /// Identical to SetShootParameter except that _shootDelay is 1.0 instead of 0.5.
    /// </summary>
    private void SetShootParameterB()
    {
        boss._bulletAmmo = 1;
        boss._shootCountDown = 2.2f;
        boss._shootDelay = 1.0f;
        boss.StopAllCoroutines();
        boss.GiantAttack();
    }
    
    
    public override void OnExit()
    {
    }
    
    private int _rnd;
    public override void OnUpdate()
    {

        // Pausing here freezes swing detection. FixedUpdate in the boss separately stops the
        // clips.
        if ( GameController.IsPause ) return;

		// Frame 2 of the boss clip is the attack pose that GiantAttack sets.
		if ( boss.bossMv.currentFrame == 2 )
		{
			mvAttack = boss.bossMv.getChildByName<pumpkin.display.MovieClip>("attack");
			// Frame 16 of the attack clip is the swing moment. A dead boss still animates but
			// fires nothing.
			if ( mvAttack.currentFrame == 16 && !boss.isDead )
			{
                GameController.PlaySound("sfxGiantSwing");
                boss.PlayShootSfx(1);

                _rnd = UnityEngine.Random.Range(0,2);
                if( _rnd == 0)
                {
                    // StopShootCoroutine ignores the name and stops whichever volley was started
                    // last. This keeps at most one tracked volley running before the new one
                    // starts.
                    boss.StopShootCoroutine("ShootBullet");
                    boss.StartShootCoroutine( ShootBullet() );
                }
                else
                {
                    boss.StopShootCoroutine("ShootBulletB");
                    boss.StartShootCoroutine( ShootBulletB() );
                }
				// Moving past frame 16 keeps the next update from seeing frame 16 again and
				// launching a second volley for the same swing.
				mvAttack.gotoAndPlay(17);
			}
		}
    }

    /// <summary>
    /// Fires four waves 0.1 seconds apart, with eleven bullets per wave. Three are at x offsets 0
    /// and ±30 with a zero second vector. Four are at x −60, −90, −120 and −150 with second vector
    /// z −10, and four are at +60 to +150 with z +10.
    /// </summary>
    private IEnumerator ShootBullet()
    {
        yield return boss._sync();
        boss._bulletMagz = 9999;
        boss._bulletAmmo = 4;
        int rnd = 0;
        // The count lives in boss._bulletAmmo, so anything else that writes that field while this
        // runs changes how many waves remain.
        while (boss._bulletAmmo > 0)
        {
            if ( !boss.isDead )
            {
                boss.PlayShootSfx (1);

                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-30f, 0f, 0f), new Vector3(0f, 0f, 0f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(30f, 0f, 0f), new Vector3(0f, 0f, 0f), boss._bulletType,  boss._bulletSpeed);

                //R
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-60f, 0f, 0f), new Vector3(0f, 0f, -10f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-120f, 0f, 0f), new Vector3(0f, 0f, -10f), boss._bulletType, boss._bulletSpeed);

                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-90f, 0f, 0f), new Vector3(0f, 0f, -10f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-150f, 0f, 0f), new Vector3(0f, 0f, -10f), boss._bulletType, boss._bulletSpeed);

                //L
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(60f, 0f, 0f), new Vector3(0f, 0f, 10f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(120f, 0f, 0f), new Vector3(0f, 0f, 10f), boss._bulletType, boss._bulletSpeed);

                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(90f, 0f, 0f), new Vector3(0f, 0f, 10f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(150f, 0f, 0f), new Vector3(0f, 0f, 10f), boss._bulletType, boss._bulletSpeed);

            }
            // Decremented even while the boss is dead, so the loop still ends after four passes.
            boss._bulletAmmo--;
            // _sync holds here for as long as the boss is paused, then until the end of the frame;
            // only after that does the 0.1-second gap start.
            yield return boss._sync();
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Fires four waves of eight bullets, fanned symmetrically. Pairs sit at x offsets 0, ±10, ±25
    /// and ±50, with second-vector z of ±5, ±15, ±25 and ±35. The negative z goes with the left or
    /// zero offset.
    /// </summary>
    private IEnumerator ShootBulletB()
    {
        // Ammo is set before the first _sync, unlike ShootBullet, so the count is already 4 while
        // a pause holds the start.
        boss._bulletAmmo = 4;
        yield return boss._sync();
        while (boss._bulletAmmo > 0)
        {
            if ( !boss.isDead )
            {
                boss.PlayShootSfx (1);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, -5f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 5f), boss._bulletType, boss._bulletSpeed);

                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-10f, 0f, 0f), new Vector3(0f, 0f, -15f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(10f, 0f, 0f), new Vector3(0f, 0f, 15f), boss._bulletType, boss._bulletSpeed);

                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-25f, 0f, 0f), new Vector3(0f, 0f, -25f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(25f, 0f, 0f), new Vector3(0f, 0f, 25f), boss._bulletType, boss._bulletSpeed);

                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-50f, 0f, 0f), new Vector3(0f, 0f, -35f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(50f, 0f, 0f), new Vector3(0f, 0f, 35f), boss._bulletType, boss._bulletSpeed);
            }
            boss._bulletAmmo--;
            yield return boss._sync();
            yield return new WaitForSeconds(0.1f);
        }
    }





    public override void OnCoroutineUpdate()
    {

    }

    /// <summary>
    /// Moves the boss along minus its own up axis by GameController.Speed / 20 per call while its y
    /// is above _recycleArea. Otherwise it recycles the boss. For example, a Speed of 100 moves it
    /// 5 units per call.
    /// </summary>
    private void UpdateMovement ()
    {
        if (boss.IsPause) return;

        if (boss.transform.position.y > boss._recycleArea)
        {
            boss.transform.position += boss.transform.up * -1 * ( GameController.Speed / 20);
        }
        else
        {
            Debug.Log("Remove Enemy Outside Ingame camera");
            boss.Recycle();
        }
        
    }
    
    /// <summary>
    /// Waits _shootCountDown seconds, then fires three-bullet waves at x offsets 0 and ±30 every
    /// _shootDelay seconds. The loop never changes _bulletAmmo itself, so it ends only when other
    /// code brings that field to 0 or stops the coroutine.
    /// </summary>
    private IEnumerator ShootBulletx()
    {
        yield return boss._sync();
        yield return new WaitForSeconds(boss._shootCountDown);
        
        yield return boss._sync();
        while (boss._bulletAmmo > 0)
        {
            if ( !boss.isDead )
            {
                boss.PlayShootSfx (1);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-30f, 0f, 0f), new Vector3(0f, 0f, 0f), boss._bulletType, boss._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(30f, 0f, 0f), new Vector3(0f, 0f, 0f), boss._bulletType,  boss._bulletSpeed);
            }
            yield return boss._sync();
            yield return new WaitForSeconds(boss._shootDelay);
        }
    }

    /// <summary>
    /// Waits _shootCountDown seconds, switches the boss to its attack pose, then fires a
    /// three-bullet wave each time it finds the attack clip on frame 16. It lowers _bulletAmmo
    /// after each wave and returns the boss to idle once ammo reaches 0.
    /// </summary>
    private IEnumerator ShootGiantBullet()
    {
        yield return boss._sync();
        yield return new WaitForSeconds(boss._shootCountDown);

        yield return boss._sync();
        boss.GiantAttack();

        MovieClip mvAttack = boss.bossMv.getChildByName<pumpkin.display.MovieClip>("attack");
        while ( boss._bulletAmmo > 0)
        {
            if(mvAttack.currentFrame == 16 )
            {
                if ( !boss.isDead )
                {
                    boss.PlayShootSfx (1);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(-30f, 0f, 0f), new Vector3(0f, 0f, 0f), boss._bulletType, boss._bulletSpeed);
                    EventsManager.SpawnEnemyBulletTrigger(boss.transform.position + new Vector3(30f, 0f, 0f), new Vector3(0f, 0f, 0f), boss._bulletType,  boss._bulletSpeed);
                }
                yield return boss._sync();
                boss._bulletAmmo--;
            }
        }
        boss.GiantIdle();
    }
}
