/*
 * An 8-health enemy with bullet type 4 that starts firing when its animator finishes a clip. Each
 * enable resets its stats, hooks the animator's completion event and enters its pattern state.
 * When a clip completes, any running shoot coroutine is dropped and ShootBulletB is started.
 * FixedUpdate pauses the animation while the game is paused and otherwise advances the state's
 * coroutine step. Update drives the state every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class EnemyC1 : EntityClass {

	protected override void InitStats() {
		_maxHealth = 8.0f;
		_bulletType = 4;
		_health = _maxHealth;
		_isDead = false;
		_onScreen = false;
		_isPause = false;
		_healthP = 1.0f;
		_moveType = 0;
		_sprite.color = Color.white;
	}

	protected override void OnEnable() {
		InitStats();
		_animation = GetComponent<tk2dSpriteAnimator>();
		// OnDisable removes this handler. Without that, each pooled re-enable would add another
		// handler, and one completed clip would restart the volley several times.
		_animation.AnimationCompleted += AnimationAppearComplete;
		this.GoToState(stEnemyC1PatternState);
		base.OnEnable();
	}

	protected override void OnDisable() {
		// _animation is set in OnEnable, which runs before any disable.
		_animation.AnimationCompleted -= AnimationAppearComplete;
		base.OnDisable();
	}
	
	protected override void FixedUpdate()
    {
        if (GameController.IsPause)
        {
            PauseAnimation();
        }
        else
        {
            CurrentState.OnCoroutineUpdate();
        }
    }

	private void AnimationAppearComplete(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
		DestroyCoroutine();
		StartShootCoroutine(ShootBulletB());
	}
	
	protected override void Update()
    {
        CurrentState.OnUpdate();
    }
	
	/// <summary>
	/// Only counts during play and while alive. An on-screen meteor tagged Enemy2D deals 1000
	/// damage, well above the 8 maximum health.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D obj) {
		if (GameController.CurrentGameState != GameController.GameState.InGame) {
			return;
		}
		if (_isDead)
			return;
		switch (obj.tag)
		{
			case "Enemy2D":
				if (obj.gameObject.GetComponent<EntityClass>()._isMeteor && obj.gameObject.GetComponent<EntityClass>().OnScreen) {
					GetDamage(1000);
				}
				break;
		}
	}
	
IEnumerator ShootBulletA()
  {
    _bulletSpeed = -150.0f;
    int magz = 1;    
    int bullet = 10;
    int rnd = 0;
   	float cx = 0;
    float cy = 0;
    float rad = 20.0f;
    float deg = -180.0f;
	switch (_moveType) {
		case 0:
			deg = 180.0f;
			break;
		case 1:
			deg = 90.0f;
			break;
		case 2:
			deg = 0;
			break;
		case 3:
			deg = -90.0f;
			break;
		case 4:
			deg = -180.0f;
			break;
	}
    while (magz > 0 && !IsDead)
    {
      while (bullet > 0 && !IsDead)
      {
        PlayShootSfx(1);
        cx = this.transform.position.x + (Mathf.Cos((deg * Mathf.PI)/180) * rad);
		cy = this.transform.position.y + (Mathf.Sin((deg * Mathf.PI)/180) * rad);
		deg += 20.0f;
		EventsManager.SpawnEnemyBulletTrigger(new Vector3(cx, cy, 0), new Vector3(0, 0, deg), _bulletType, _bulletSpeed);
		bullet--;
		yield return new TTCoroutineManager.WaitForSeconds(0.03f);
	  }
	  magz--;
      bullet = 3;
      yield return new TTCoroutineManager.WaitForSeconds(1.0f);
    }
  }
  /// <summary>
  /// Fires two bullets at speed 200 from 15 right of and 30 below the enemy, 0.5 s apart, then
  /// waits 1 s. Since magz is 1, the outer loop runs once, for about 2 s in all, and the IsDead
  /// checks stop firing after death.
  /// </summary>
  IEnumerator ShootBulletB()
  {
    _bulletSpeed = 200f;
    int magz = 1;    
    int bullet = 2;
    while (magz > 0 && !IsDead)
    {
      while (bullet > 0 && !IsDead)
      {
        PlayShootSfx(1);
        EventsManager.SpawnEnemyBulletTrigger(transform.position + new Vector3(15, -30, 0), new Vector3(0, 0, 0), _bulletType, _bulletSpeed);
		bullet--;
		yield return new TTCoroutineManager.WaitForSeconds(0.5f);
      }
	  magz--;
      bullet = 2;
      yield return new TTCoroutineManager.WaitForSeconds(1.0f);
    }
  }
}
