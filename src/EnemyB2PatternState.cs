/*
 * Sends one enemy along one of four preset iTween paths while a coroutine fires a timed bullet
 * pattern. OnEnter feeds the entity's MoveType to setPath. setPath stops any tween already running
 * and calls setPathA, which picks the pattern, starts shooting, places the entity at the path's
 * start and begins the move. Types 0 and 1 shoot with ShootBulletA and types 2 and 3 with
 * ShootBulletB. Each shot reads the entity's current bullet type and speed, and both loops end as
 * soon as IsDead turns true.
 */
using UnityEngine;

using System.Collections;
[System.Serializable]
public class EnemyB2PatternState : FSMState
{
    [System.NonSerialized]
    public EntityClass enemy;
    bool _inPosition = false;
    Bezier bz;
    float t;

    public override void OnEnter()
    {
        // Called ahead of setPath, so it precedes the shoot coroutine that setPath starts.
        enemy.DestroyCoroutine();
        setPath(enemy.MoveType);
    }
    void OnEnabled()
    {
        EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
    }
    void OnDisable()
    {
        EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;

    }

    void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        switch (state)
        {
            case GameController.GameState.Pause:
                break;
            case GameController.GameState.InGame:
                break;
            case GameController.GameState.EndGame:
                break;
        }
    }

    void SetShootParameterA()
    {
        // Written to the entity before the coroutine runs; spawns read this field each time, so a
        // change made later alters the speed of remaining shots.
        enemy._bulletSpeed = -150;
        enemy.StartShootCoroutine(ShootBulletA());
    }
    void SetShootParameterB()
    {
        enemy._bulletSpeed = -150;
        enemy.StartShootCoroutine(ShootBulletB());
    }
    public void setPath(int type)
    {
        // Halts any tween still running on the object so the new MoveTo does not compete with it.
        iTween.Stop(enemy.gameObject);
        setPathA(type);
    }
    void setPathA(int type)
    {
        int time = Random.Range(5, 10);
        time = 10;

        // Values other than 0 to 3 fall through every case, leaving the entity unmoved and not
        // shooting after the stop above.
        switch (type)
        {
            case 0:
                SetShootParameterA();
                enemy.transform.position = new Vector3(-600, 150, -6.0f);
                // The move lasts 10 seconds with sine easing, and iTween invokes OnPathComplete on
                // the entity's GameObject when it finishes. Shooting starts 4 s later, from
                // wherever the tween has carried the entity by then.
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB2-a"), "time", 10, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
            case 1:
                SetShootParameterA();
                enemy.transform.position = new Vector3(600, 150, -6.0f);
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB2-b"), "time", 10, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
            case 2:
                SetShootParameterB();
                enemy.transform.position = new Vector3(-600, 30, -6.0f);
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB2-c"), "time", 15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
            case 3:
                SetShootParameterB();
                enemy.transform.position = new Vector3(600, 30, -6.0f);
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB2-d"), "time", 15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
        }
    }
    IEnumerator ShootBulletB()
    {
        // After a 5 second wait it fires three volleys 0.1 s apart of four bullets, 12 in total.
        // Two bullets sit at x ±15 with a zero second vector and two at x ±30 with z of -15 and
        // +15.
        yield return new TTCoroutineManager.WaitForSeconds(5.0f);
        int magz = 1;
        int bullet = 3;
        while (magz > 0 && !enemy.IsDead)
        {
            while (bullet > 0 && !enemy.IsDead)
            {
                enemy.PlayShootSfx(1);

                EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-15, 0, 0), new Vector3(0, 0, 0), enemy._bulletType, enemy._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(15, 0, 0), new Vector3(0, 0, 0), enemy._bulletType, enemy._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-30, 0, 0), new Vector3(0, 0, -15), enemy._bulletType, enemy._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(30, 0, 0), new Vector3(0, 0, 15), enemy._bulletType, enemy._bulletSpeed);

                yield return new TTCoroutineManager.WaitForSeconds(0.1f);
                bullet--;

            }
            bullet = 3;
            magz--;
        }
        yield return new TTCoroutineManager.WaitForSeconds(0.01f);
    }

    IEnumerator ShootBulletA()
    {
        // Waits 4 seconds, then fires three volleys spaced 1 s apart, each at x offsets -50, 0 and
        // +50 paired with z of -5, 0 and +5. That makes nine bullets, then a final one second
        // wait.
        yield return new TTCoroutineManager.WaitForSeconds(4.0f);
        int magz = 1;
        int bullet = 3;
        Debug.Log("Start Shooting Bullet " + enemy._id);
        while (magz > 0 && !enemy.IsDead)
        {
            while (bullet > 0 && !enemy.IsDead)
            {
                enemy.PlayShootSfx(1);

                EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-50, 0, 0), new Vector3(0, 0, -5), enemy._bulletType, enemy._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(50, 0, 0), new Vector3(0, 0, 5), enemy._bulletType, enemy._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(0, 0, 0), new Vector3(0, 0, 0), enemy._bulletType, enemy._bulletSpeed);

                bullet--;
                yield return new TTCoroutineManager.WaitForSeconds(1f);

            }
            magz--;
            bullet = 3;
            Debug.Log("Start Shooting Bullet _bulletMagz " + enemy._id + " magz =" + magz);
            yield return new TTCoroutineManager.WaitForSeconds(1f);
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


}
