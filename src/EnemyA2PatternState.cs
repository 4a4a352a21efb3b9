/*
 * On entry, uses the enemy's MoveType to choose one of four spawn points above the screen (y =
 * 800, x = ±350), a named iTween path of 20 s or 15 s, and one of two shooting coroutines. Before
 * a coroutine starts, the parameter setters write ammo, countdown and delay fields on the enemy.
 * The coroutines count with their own locals and fire at the enemy's existing _bulletSpeed, which
 * this state never sets. Each coroutine polls IsDead, so a killed enemy stops firing at its next
 * check.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class EnemyA2PatternState : FSMState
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
	/// These fields are written on the enemy before the coroutine starts. The coroutines in this
	/// class don't read _shootCountDown or _shootDelay themselves.
	/// </summary>
	void SetShootParameterA(){
		enemy._bulletAmmo = 1;
		enemy._shootCountDown = 5f;
		enemy._shootDelay = 1f;
		enemy.StartShootCoroutine (ShootBulletA());
	}

	void SetShootParameterB(){
		enemy._bulletAmmo = 1;
		enemy._shootCountDown = 4f;
		enemy._shootDelay = 1f;
		enemy.StartShootCoroutine (ShootBulletB());
		
	}

	public void setPath(int type){
		iTween.Stop (enemy.gameObject);
		setPathB (type);
	}

	private void setPathB(int type){
		// Even types spawn on the left and odd types on the right. Types 0 and 1 take 20 s with
		// pattern A, and types 2 and 3 take 15 s with pattern B. Values outside 0–3 leave the
		// enemy still and silent.
		switch (type) {
		case 0:
			SetShootParameterA();
			enemy.transform.position = new Vector3(-350f,800f,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA2-a"), "time",20, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
			break;
		case 1:
			SetShootParameterA();
			enemy.transform.position = new Vector3(350f,800f,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA2-b"), "time",20, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
			break;
		case 2:
			SetShootParameterB();
			enemy.transform.position = new Vector3(-350f,800f,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA2-c"), "time",15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
			break;
		case 3:
			SetShootParameterB();
			enemy.transform.position = new Vector3(350f,800f,-6f);
			iTween.MoveTo(enemy.gameObject, iTween.Hash("path", iTweenPath.GetPath("pathEnemyA2-d"), "time",15, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "OnPathComplete") );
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
	/// Waits 3.5 s, then sets _bulletMagz and _bulletAmmo on the enemy, replacing the ammo value of
	/// 1 that SetShootParameterB wrote.
	/// </summary>
	IEnumerator ShootBulletB(){
		yield return new TTCoroutineManager.WaitForSeconds (3.5f);
		int magz = 1;
		int bullet = 3;
		enemy._bulletMagz = 1f;
		enemy._bulletAmmo = 2;
		Debug.Log("Start Shooting Bullet " + enemy._id);
		
		// With magz at 1, the outer loop runs once. It fires 3 volleys 0.5 s apart, each of eight
		// bullets in two rings: x ±15 and ±45 with z ±25/±35, and the same x offsets with z
		// ±5/±15. That makes 24 bullets in total.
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
	/// Waits 6.5 s, then fires 3 magazines of 3 volleys, each volley six bullets at x ±15, ±25 and
	/// ±45. Volleys are 0.1 s apart and magazines 1 s apart, giving 54 bullets over about 3.9 s if
	/// the enemy survives.
	/// </summary>
	IEnumerator ShootBulletA(){
		yield return new TTCoroutineManager.WaitForSeconds (6.5f);
		int magz = 3;
		int bullet = 3;
		Debug.Log("Start Shooting Bullet " + enemy._id);
		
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
			// bullet has to be reset here, otherwise the inner loop would be skipped for every
			// later magazine.
			magz--;
			bullet = 3;
			yield return new TTCoroutineManager.WaitForSeconds (1f);		
		}
		yield return new TTCoroutineManager.WaitForSeconds (0.01f);
	}
}
