/*
 * Flies one enemy through a scripted entry and firing pattern as an FSM state. OnEnter clears the
 * enemy's shoot coroutine, stops its tweens, and uses enemy.MoveType to pick one of four setups.
 * Each setup starts a firing coroutine, teleports the enemy to a fixed point and tweens it along a
 * named iTweenPath that reports OnPathComplete. The firing coroutines wait first, then spawn
 * mirrored bullet fans through EventsManager until their volleys run out or the enemy dies.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyD1PatternState : FSMState
{	
	/// <summary>
	/// Must be assigned before OnEnter, which dereferences it immediately.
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
    /// Only Pause has a case, and its body is empty, so no game state changes this pattern.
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
	/// Speed goes onto the shared enemy field and each spawn reads it from there, so whichever
	/// setter ran last decides the speed of every later bullet.
	/// </summary>
	private void SetShootParameterA() {
		enemy._bulletSpeed = -100;
		enemy.StartShootCoroutine(ShootBulletA());
	}
		
	private void SetShootParameterB() {
		enemy._bulletSpeed = 50;
		enemy.StartShootCoroutine(ShootBulletB());
	}
	
	public void setPath(int type)
    {
        iTween.Stop(enemy.gameObject);
        setPathA(type);    
    }
	
	private void setPathA(int type) {
		int time = UnityEngine.Random.Range(5, 10);
		
		time = 10;
		
		// Cases 0 and 1 start at x -500 or 500 on 12 s paths with pattern A; cases 2 and 3 start
		// at x 0, y 450 on 5 s paths with pattern B. Any other MoveType neither moves nor fires.
		// The coroutine starts before the teleport, but it opens with a wait, so no bullet leaves
		// from the old position.
		switch(type) {
			case 0:
				SetShootParameterA();
				enemy.transform.position = new Vector3(-500, 328, -6);
				iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyD1-a"), "time", 12, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));   
				break;
			case 1:
				SetShootParameterA();
				enemy.transform.position = new Vector3(500, 328, -6);
				iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyD1-b"), "time", 12, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));   
				break;
			case 2:
				SetShootParameterB();
				enemy.transform.position = new Vector3(0, 450, -6);
				iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyD1-c"), "time", 5, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));   
				break;
			case 3:
				SetShootParameterB();
				enemy.transform.position = new Vector3(0, 450, -6);
				iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyD1-d"), "time", 5, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete"));   
				break;			
		}
	}
	
	/// <summary>
	/// After 1 s, three volleys 0.3 s apart (at 1.0, 1.3 and 1.6 s), each six bullets in mirrored
	/// pairs at x offsets ±15, ±30 and ±45.
	/// </summary>
	IEnumerator ShootBulletB() {
		yield return new TTCoroutineManager.WaitForSeconds(1f);
		
		int magz = 1;
		int bullet = 3;				
		int rnd = 0;
		
		// IsDead is checked before each volley, so a dead enemy stops firing within one wait.
		while(magz>0 && !enemy.IsDead) {
			while(bullet>0 && !enemy.IsDead) {				
				
				enemy.PlayShootSfx(1);
			
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(-15, 0, 0)), new Vector3(0, 0, -5), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(15, 0, 0)), new Vector3(0, 0, 5), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(-30, 0, 0)), new Vector3(0, 0, -15), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(30, 0, 0)), new Vector3(0, 0, 15), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(-45, 0, 0)), new Vector3(0, 0, -25), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(45, 0, 0)), new Vector3(0, 0, 25), enemy._bulletType, enemy._bulletSpeed);
				yield return new TTCoroutineManager.WaitForSeconds(0.3f);
				bullet -= 1;
				
			}
			bullet = 3;
			magz -= 1;
		}
		
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
		
	}
	
	/// <summary>
	/// Two one-volley magazines of four bullets at x ±15 and ±45; each volley is followed by 0.3 s
	/// plus 1.2 s, so they fire at 5.5 s and 7.0 s.
	/// </summary>
	IEnumerator ShootBulletA() {
		yield return new TTCoroutineManager.WaitForSeconds(5.5f);
		
		int magz = 2;
		int bullet = 1;						
		int rnd = 0;
		
		while(magz>0 && !enemy.IsDead) {
			while(bullet>0 && !enemy.IsDead) {				
				
				enemy.PlayShootSfx(1);
				
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(-15, 0, 0)), new Vector3(0, 0, -5), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(15, 0, 0)), new Vector3(0, 0, 5), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(-45, 0, 0)), new Vector3(0, 0, -15), enemy._bulletType, enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + (new Vector3(45, 0, 0)), new Vector3(0, 0, 15), enemy._bulletType, enemy._bulletSpeed);
				bullet -= 1;
				yield return new TTCoroutineManager.WaitForSeconds(0.3f);
				
			}
			magz -= 1;
			bullet = 1;
			yield return new TTCoroutineManager.WaitForSeconds(1.2f);
			
		}
		
		yield return new TTCoroutineManager.WaitForSeconds(0.01f);
	}
	
	public void removeItween()
    {
    }

    /// <summary>
    /// Empty, so the tween and coroutine keep running after exit until another OnEnter clears them.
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
