/*
 * Drives an enemy through one of four scripted entries as an FSM state, using the same paths,
 * start points, timings and bullet layouts as EnemyD2PatternState. Entering clears the enemy's old
 * coroutine and tweens. enemy.MoveType then chooses a firing coroutine, a start position and an
 * iTweenPath move that reports OnPathComplete. The coroutines spawn bullets through EventsManager
 * and re-read the enemy's state before every volley.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyD3PatternState : FSMState
{	
	/// <summary>
	/// OnEnter dereferences this at once, so it must be assigned before the state is entered.
	/// </summary>
	[System.NonSerialized]public EntityClass enemy;
	bool _inPosition = false;
    Bezier bz;
    float t;
	
    public override void OnEnter()
    {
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

    /// <summary>
    /// Pause is the only case and does nothing; other states pass through the switch untouched.
    /// </summary>
    private void HandleonChangeGameStateEvent(GameController.GameState state)
    {
        switch (state)
        {
			case GameController.GameState.Pause:				
            {
                   
            }
            break;           
        }
    }
	
	
	/// <summary>
	/// Both setters write -150 to the shared enemy field. Spawns read it when each volley fires, so
	/// a later write by another state would change these bullets too.
	/// </summary>
	private void SetShootParameterA() {
		enemy._bulletSpeed = -150;
		enemy.StartShootCoroutine(ShootBulletA());
	}
	
	private void SetShootParameterB() {
		enemy._bulletSpeed = -150;
		enemy.StartShootCoroutine(ShootBulletB());
	}
	
	/// <summary>
	/// Clears tweens still running on the enemy before setPathA starts a new MoveTo.
	/// </summary>
	public void setPath(int type)
    {
        iTween.Stop(enemy.gameObject);
        setPathA(type);    
    }
	
	private void setPathA(int type) {
		int time = UnityEngine.Random.Range(5, 10);
		
		time = 10;
		
		// Even and odd cases mirror each other in x (-600 and 600). Types 0 and 1 use y 150,
		// pattern A and 10 s; types 2 and 3 use y 30, pattern B and 15 s.
		switch(type) {
			case 0:
				SetShootParameterA();
				enemy.transform.position = new Vector3(-600, 150, -6);
				iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB1-a"), "time", 10, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));   
				break;
			case 1:
				SetShootParameterA();
				enemy.transform.position = new Vector3(600, 150, -6);
				iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB1-b"), "time", 10, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));   
				break;
			case 2:
				SetShootParameterB();
				enemy.transform.position = new Vector3(-600, 30, -6);
				iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB1-c"), "time", 15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));   
				break;
			case 3:
				SetShootParameterB();
				enemy.transform.position = new Vector3(600, 30, -6);
				iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyB1-d"), "time", 15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));   
				break;			
		}
	}
	
	/// <summary>
	/// Fires 12 bullets in all: three volleys of four, 0.1 s apart, starting 5 s after launch.
	/// IsDead is rechecked before each volley.
	/// </summary>
	IEnumerator ShootBulletB() {
		yield return new TTCoroutineManager.WaitForSeconds(5f);
		
		int magz = 1;
		int bullet = 3;				
		int rnd = 0;
		
		while(magz>0 && !enemy.IsDead) {
			while(bullet>0 && !enemy.IsDead) {				
				
				enemy.PlayShootSfx(1);

				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(-15, 0, 0)), new Vector3(0, 0, 0), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(15, 0, 0)), new Vector3(0, 0, 0), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(-30, 0, 0)), new Vector3(0, 0, -15), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(30, 0, 0)), new Vector3(0, 0, 15), enemy._bulletType, enemy._bulletSpeed);
				yield return new TTCoroutineManager.WaitForSeconds(0.1f);
				bullet -= 1;
				
			}
			bullet = 3;
			magz -= 1;
		}
		
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		
	}
	
	/// <summary>
	/// Fires up to nine bullets: three volleys of three at 4, 5 and 6 s, then waits 2 s in total
	/// before finishing.
	/// </summary>
	IEnumerator ShootBulletA() {
		
		yield return new TTCoroutineManager.WaitForSeconds(4f);
		
		int magz = 1;
		int bullet = 3;
		
		Debug.Log("Start Shooting Bullet " + enemy._id);
						
		int rnd = 0;
		
		while(magz>0 && !enemy.IsDead) {
			while(bullet>0 && !enemy.IsDead) {				
				
				enemy.PlayShootSfx(1);

				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(-50, 0, 0)), new Vector3(0, 0, -5), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(50, 0, 0)), new Vector3(0, 0, 5), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(0, 0, 0)), new Vector3(0, 0, 0), enemy._bulletType, enemy._bulletSpeed);
				bullet -= 1;
				yield return new TTCoroutineManager.WaitForSeconds(1f);
				
			}
			magz -= 1;
			bullet = 3;
			Debug.Log("Start Shooting Bullet _bulletMagz " + enemy._id + " magz =" + magz);
			yield return new TTCoroutineManager.WaitForSeconds(1f);
			
		}
	}
	
	public void removeItween()
    {
    }

    /// <summary>
    /// Leaves the tween and shoot coroutine running until another OnEnter clears them.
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

}
