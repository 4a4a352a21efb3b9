/*
 * Runs one enemy behaviour state. On entry it uses the enemy's MoveType to pick one of four spawn
 * points, iTween paths and shot patterns, then starts a shooting coroutine on the enemy. Movement
 * and firing run side by side. iTween moves the GameObject along a named path and sends
 * OnPathComplete at the end. The coroutine reads the enemy's live position at every volley and
 * stops once IsDead is true. OnExit, OnUpdate and OnCoroutineUpdate are empty, so the state does
 * no per-frame work of its own.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class EnemyA1PatternState : FSMState
{
	bool _inPosition = false;
	Bezier bz;
	float t;
	[System.NonSerialized]
	public EntityClass enemy;
	
	/// <summary>
	/// DestroyCoroutine runs before setPath, so it acts before this state's new shoot coroutine is
	/// started.
	/// </summary>
	public override void OnEnter(){
		enemy.DestroyCoroutine ();
		setPath (enemy.MoveType);
	}

	void OnEnabled()
	{
		EventsManager.onChangeGameStateEvent += HandleonChangeGameStateEvent;
	}
	
	void OnDisable()
	{
		EventsManager.onChangeGameStateEvent -= HandleonChangeGameStateEvent;
	}
	
	void HandleonChangeGameStateEvent (GameController.GameState state)
	{
		switch(state){
		case GameController.GameState.Pause:
			break;
		}
	}

	/// <summary>
	/// _bulletSpeed is written before the coroutine starts. Each spawn call reads the field when it
	/// fires, so a later write to it changes the shots that remain.
	/// </summary>
	void SetShootParameterA(){
		enemy._bulletSpeed = -100f;
		enemy.StartShootCoroutine (ShootBulletA());
	}
	
	void SetShootParameterB(){
		enemy._bulletSpeed = 50f;
		enemy.StartShootCoroutine (ShootBulletB());		
	}

	/// <summary>
	/// iTween.Stop clears any tween still running on the enemy, so entering the state again doesn't
	/// drive two paths at once.
	/// </summary>
	public void setPath(int type){
		iTween.Stop (enemy.gameObject);
		setPathA (type);

	}

	private void setPathA(int type){
		// MoveType 0 and 1 mirror each other across x = 0 and use a 12 s path with pattern A.
		// Types 2 and 3 start top-centre and use a 5 s path with pattern B. Any other value
		// matches no case, so the enemy neither moves nor shoots after the Stop above.
		switch (type) {
		case 0:
			SetShootParameterA();
			enemy.transform.position = new Vector3(-500f,328,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA1-a"), "time",12, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
			break;
		case 1:
			SetShootParameterA();
			enemy.transform.position = new Vector3(500f,328,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA1-b"), "time",12, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
			break;
		case 2:
			SetShootParameterB();
			enemy.transform.position = new Vector3(0,450f,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA1-c"), "time",5, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
			break;
		case 3:
			SetShootParameterB();
			enemy.transform.position = new Vector3(0f,450f,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA1-d"), "time",5, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
			break;
			
		}
	}
	
	/// <summary>
	/// After 1 s, fires 3 volleys 0.3 s apart. Each volley is six bullets at x offsets ±15, ±30 and
	/// ±45, with z values mirrored left to right, for 18 bullets in all. IsDead is checked again
	/// before every volley.
	/// </summary>
	IEnumerator ShootBulletB(){
		yield return new TTCoroutineManager.WaitForSeconds(1f);
		int magz = 1;
		int bullet = 3;
		
		while (magz >0 && !enemy.IsDead) {
			while (bullet > 0 && !enemy.IsDead) {				
				enemy.PlayShootSfx (1);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-15f,0,0),new Vector3(0,0,-5),enemy._bulletType,enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(15f,0,0),new Vector3(0,0,5),enemy._bulletType,enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-30f,0,0),new Vector3(0,0,-15),enemy._bulletType,enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(30f,0,0),new Vector3(0,0,15),enemy._bulletType,enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-45f,0,0),new Vector3(0,0,-25),enemy._bulletType,enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(45f,0,0),new Vector3(0,0,25),enemy._bulletType,enemy._bulletSpeed);
				yield return new TTCoroutineManager.WaitForSeconds (0.3f);
				bullet--;
			}
			bullet = 3;
			magz--;
		}
		yield return new TTCoroutineManager.WaitForSeconds (0.01f);
	}

	/// <summary>
	/// After 5.5 s, fires 2 magazines of one four-bullet volley each, at x offsets ±15 and ±45.
	/// There is 0.3 s after each volley plus 1.2 s between magazines, giving 8 bullets over about 3
	/// s.
	/// </summary>
	IEnumerator ShootBulletA(){
		yield return new TTCoroutineManager.WaitForSeconds (5.5f);
		int magz = 2;
		int bullet = 1;
		
		while (magz >0 && !enemy.IsDead) {
			while (bullet > 0 && !enemy.IsDead) {
				
				enemy.PlayShootSfx(1);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-15f,0,0),new Vector3(0,0,-5),enemy._bulletType,enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(15f,0,0),new Vector3(0,0,5),enemy._bulletType,enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-45f,0,0),new Vector3(0,0,-15),enemy._bulletType,enemy._bulletSpeed);
				EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(45f,0,0),new Vector3(0,0,15),enemy._bulletType,enemy._bulletSpeed);
				bullet--;
				yield return new TTCoroutineManager.WaitForSeconds (0.3f);
			}
			magz--;
			bullet = 1;
			yield return new TTCoroutineManager.WaitForSeconds (1.2f);		
		}
		yield return new TTCoroutineManager.WaitForSeconds (0.01f);
	}

	public void removeItween(){
	}
	
	public override void OnExit(){
	}
	
	public override void OnUpdate(){
	}
	
	public override void OnCoroutineUpdate(){
		
	}	
}
