/*
 * Moves one enemy along one of four preset iTween paths, all starting at height 350, and fires a
 * bullet pattern from a coroutine. On entry the entity's MoveType goes to setPath, which stops any
 * current tween and calls setPathA. setPathA starts the shooting, sets the start position and
 * launches the tween. Types 0 and 1 use ShootBulletA, a wider five-bullet spread, and types 2 and
 * 3 use ShootBulletB. Both patterns read the entity's bullet type and speed at every shot and stop
 * once IsDead is true.
 */
using UnityEngine;

using System.Collections;
[System.Serializable]
public class EnemyB3PatternState : FSMState
{
    [System.NonSerialized]
    public EntityClass enemy;
    bool _inPosition = false;
    Bezier bz;
    float t;

    public override void OnEnter()
    {
        // Placed before setPath so it runs ahead of the shoot coroutine setPath launches.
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
        // The speed lives on the entity and the coroutine reads it at each spawn, so it has to be
        // set here before shooting begins.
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
        // Stops any tween already on the object so only the new path drives it.
        iTween.Stop(enemy.gameObject);
        setPathA(type);

    }
    void setPathA(int type)
    {
        int time = Random.Range(5, 10);
        time = 10;

        // Any type outside 0 to 3 hits no case: the entity stays where it is and never shoots in
        // this state.
        switch (type)
        {
            case 0:
                SetShootParameterA();
                enemy.transform.position = new Vector3(-600, 350, -6.0f);
                // A 12 second path with sine easing, and iTween calls OnPathComplete on the
                // entity's GameObject at the end. Because shooting waits 6 s, the first volley
                // leaves from about mid-path rather than from this start point.
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB3-a"), "time", 12, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
            case 1:
                SetShootParameterA();
                enemy.transform.position = new Vector3(600, 350, -6.0f);
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB3-b"), "time", 12, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
            case 2:
                SetShootParameterB();
                enemy.transform.position = new Vector3(-600, 350, -6.0f);
                // Pattern B paths run 15 seconds, 3 seconds longer than the pattern A paths.
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB3-c"), "time", 15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
            case 3:
                SetShootParameterB();
                enemy.transform.position = new Vector3(600, 350, -6.0f);
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB3-d"), "time", 15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
        }
    }
    IEnumerator ShootBulletB()
    {       
        // After 6 seconds it fires three volleys 0.1 s apart of four bullets, 12 in all. The inner
        // pair is at x ±15 with a zero second vector and the outer pair at x ±30 with z of -15 and
        // +15.
        yield return new TTCoroutineManager.WaitForSeconds(6.0f);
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
        // After 6 seconds it fires three volleys 1 s apart, then waits one more second.
        yield return new TTCoroutineManager.WaitForSeconds(6.0f);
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
                // Two extra bullets per volley, raised 20 on y at x ±25 with z of -2.5 and +2.5,
                // bring each volley to five and the total to 15.
                EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-25, 20, 0), new Vector3(0, 0, -2.5f), enemy._bulletType, enemy._bulletSpeed);
                EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(25,20, 0), new Vector3(0, 0, 2.5f), enemy._bulletType, enemy._bulletSpeed);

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
