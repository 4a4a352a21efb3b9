/*
 * Drives one enemy along one of four preset iTween paths and fires a timed bullet pattern while it
 * travels. OnEnter passes the entity's MoveType to setPath. setPath stops any running tween and
 * hands off to setPathA, which starts a shoot coroutine, moves the entity to the path's start and
 * launches the tween. Types 0 and 1 use ShootBulletA and types 2 and 3 use ShootBulletB. Both
 * coroutines read the entity's bullet type and speed at every shot, and they stop early once the
 * entity reports IsDead.
 */
using UnityEngine;

using System.Collections;
[System.Serializable]
public class EnemyB1PatternState : FSMState
{
    [System.NonSerialized]
    public EntityClass enemy;
    bool _inPosition = false;
    Bezier bz;
    float t;

    public override void OnEnter()
    {
        // Runs before setPath, so it comes ahead of the new shoot coroutine that setPath starts.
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
        // The negative speed is stored on the entity before the coroutine starts. The coroutine
        // reads this field at each shot, so a later change applies mid-pattern.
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
        // Stopping first keeps an older tween on the same object from running alongside the new
        // MoveTo.
        iTween.Stop(enemy.gameObject);
        setPathA(type);
    }
    void setPathA(int type)
    {
        int time = Random.Range(5, 10);
        time = 10;

        // A type outside 0 to 3 matches no case: the entity neither shoots nor moves and stays
        // put, with its tween already stopped.
        switch (type)
        {
            case 0:
                SetShootParameterA();
                enemy.transform.position = new Vector3(-600, 150, -6.0f);
                // The path takes 10 seconds with sine easing. When it ends, iTween calls the
                // method named OnPathComplete on the entity's GameObject. The coroutine started
                // above waits 4 s, so its first shot comes from partway along the path, not from
                // this start point.
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB1-a"), "time", 10, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
            case 1:
                SetShootParameterA();
                enemy.transform.position = new Vector3(600, 150, -6.0f);
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB1-b"), "time", 10, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
            case 2:
                SetShootParameterB();
                enemy.transform.position = new Vector3(-600, 30, -6.0f);
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB1-c"), "time", 15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
            case 3:
                SetShootParameterB();
                enemy.transform.position = new Vector3(600, 30, -6.0f);
                iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB1-d"), "time", 15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));


                break;
        }
    }
    IEnumerator ShootBulletB()
    {
        // After 5 seconds it fires one magazine of three volleys 0.1 s apart, four bullets each,
        // 12 in all. The inner pair sits at x ±15 with a zero second vector; the outer pair sits
        // at x ±30 with z of -15 and +15.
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
        // After 4 seconds it fires three volleys 1 s apart, each of three bullets at x -50, 0 and
        // +50 with z of -5, 0 and +5. That is nine bullets, followed by one more second of waiting
        // before it ends.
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
