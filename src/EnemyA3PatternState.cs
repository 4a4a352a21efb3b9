/*
 * On entry, picks a spawn point, iTween path and shooting coroutine from the enemy's MoveType, but
 * first sets one bullet speed of -130 for every pattern. Types 0 and 1 enter from the sides at y =
 * 260 on A3 paths over 12 s and use the eight-bullet pattern. Types 2 and 3 reuse the A2 paths and
 * spawn points with the 54-bullet pattern. iTween handles the movement and a coroutine handles the
 * firing, running in parallel, and the coroutines stop once IsDead is true.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class EnemyA3PatternState : FSMState
{
	bool _inPosition = false;
	Bezier bz;
	float t;
	[System.NonSerialized]
	public EntityClass enemy;
	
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
	/// Writes the enemy's ammo, countdown and delay fields, then starts the coroutine. Pattern B is
	/// used by MoveType 2 and 3.
	/// </summary>
	void SetShootParameterB(){
		enemy._bulletAmmo = 1;
		enemy._shootCountDown = 5f;
		enemy._shootDelay = 1f;
		enemy.StartShootCoroutine (ShootBulletB());
		
	}

	/// <summary>
	/// Pattern A is used by MoveType 0 and 1. Its coroutine later overwrites _bulletAmmo with 2.
	/// </summary>
	void SetShootParameterA(){
		enemy._bulletAmmo = 1;
		enemy._shootCountDown = 4f;
		enemy._shootDelay = 1f;
		enemy.StartShootCoroutine (ShootBulletA());
		
	}

	public void setPath(int type){
		iTween.Stop (enemy.gameObject);
		setPathB (type);
	}

	private void setPathB(int type){
		int time = UnityEngine.Random.Range (5, 10);
		time = 10;
		// This is set before either setter runs, and the spawn calls read it again at every
		// volley, so all four types fire at -130.
		enemy._bulletSpeed = -130f;
		// Values outside 0–3 match no case: the speed is still set, but no tween or coroutine
		// starts.
		switch (type) {
		case 0:
			SetShootParameterA();
			enemy.transform.position = new Vector3(-550,260f,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA3-a"), "time",12, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
			break;
		case 1:
			SetShootParameterA();
			enemy.transform.position = new Vector3(550f,260f,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA3-b"), "time",12, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
			break;
		// Reuses the A2 path and spawn point. time is 10 at this point, so this run is shorter
		// than the 15 s that A2 uses for the same path.
		case 2:
			SetShootParameterB();
			enemy.transform.position = new Vector3(-350f,800f,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA2-c"), "time",time, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
			break;
		case 3:
			SetShootParameterB();
			enemy.transform.position = new Vector3(350f,800f,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA2-d"), "time",time, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
			break;
			
		}
	}
	
	public void removeItween(){
	}
	
	public override void OnExit(){
	}
	
	public override void OnUpdate(){
	}
	
	public override void OnCoroutineUpdate(){
		
	}	
	
	/// <summary>
	/// Waits 3 s and sets _bulletMagz and _bulletAmmo. It then fires one magazine of 3 volleys 0.5
	/// s apart, each of eight bullets, 24 in total.
	/// </summary>
	IEnumerator ShootBulletA(){
		yield return new TTCoroutineManager.WaitForSeconds (3f);
		int magz = 1;
		int bullet = 3;
		enemy._bulletMagz = 1f;
		enemy._bulletAmmo = 2;
		Debug.Log("Start Shooting Bullet " + enemy._id);
		
		// magz starts at 1, so the outer loop body runs only once.
		while (magz >0 && !enemy.IsDead) {
			while (bullet > 0 && !enemy.IsDead) {
				if(!enemy.IsDead){
					enemy.PlayShootSfx (1);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-15f,0,0),new Vector3(0,0,-25),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(15f,0,0),new Vector3(0,0,25),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-45f,0,0),new Vector3(0,0,-35),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(45f,0,0),new Vector3(0,0,35),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-15f,0,0),new Vector3(0,0,-5),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(15f,0,0),new Vector3(0,0,5),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-45f,0,0),new Vector3(0,0,-15),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(45f,0,0),new Vector3(0,0,15),enemy._bulletType,enemy._bulletSpeed);
				}
				bullet--;
				yield return new TTCoroutineManager.WaitForSeconds (0.5f);
			}
			magz--;
			Debug.Log("Start Shooting Bullet _bulletMagz " + enemy._id + " magz =" + magz);
		}
		yield return new TTCoroutineManager.WaitForSeconds (0.01f);
	}

	/// <summary>
	/// Waits 3 s, then fires 3 magazines × 3 volleys × 6 bullets at x ±15, ±25 and ±45. Volleys are
	/// 0.1 s apart and magazines are separated by an extra 1 s, giving 54 bullets over about 3.9 s.
	/// </summary>
	IEnumerator ShootBulletB(){
		yield return new TTCoroutineManager.WaitForSeconds (3f);
		int magz = 3;
		int bullet = 3;
		Debug.Log("Start Shooting Bullet " + enemy._id);
		
		// Death is checked before every volley, so a kill during a wait stops the firing at the
		// next check, not at once.
		while (magz >0 && !enemy.IsDead) {
			while (bullet > 0 && !enemy.IsDead) {
				
				if(!enemy.IsDead){
					enemy.PlayShootSfx (1);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-15f,0,0),new Vector3(0,0,-5),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(15f,0,0),new Vector3(0,0,5),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-45f,0,0),new Vector3(0,0,-15),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(45f,0,0),new Vector3(0,0,15),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(-25f,0,0),new Vector3(0,0,-10),enemy._bulletType,enemy._bulletSpeed);
					EventsManager.SpawnEnemyBulletTrigger(enemy.transform.position + new Vector3(25f,0,0),new Vector3(0,0,10),enemy._bulletType,enemy._bulletSpeed);
				}
				bullet--;
				yield return new TTCoroutineManager.WaitForSeconds (0.1f);
			}
			magz--;
			// Resetting bullet lets each later magazine fire all 3 of its volleys.
			bullet = 3;
			yield return new TTCoroutineManager.WaitForSeconds (1f);		
		}
		yield return new TTCoroutineManager.WaitForSeconds (0.01f);
	}
}
