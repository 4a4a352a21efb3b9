/*
 * On every enable, resets to 150 health with bullet type 3 and a white, off-screen, unpaused
 * state, then enters the B3 pattern state before the base enable runs.
 */
using UnityEngine;

public class EnemyB3 : EntityClass {
	public EnemyB3(){

	}
	#region Private Method
	virtual protected void InitStats() {
		_maxHealth = 150.0f;
		_bulletType = 3;
		_health = _maxHealth;
		_isDead = false;
		_onScreen = false;
		_isPause = false;
		_healthP = 1.0f;
		_moveType = 0;
		_sprite.color = Color.white;
	}
	
	virtual protected void OnEnable() {
		InitStats();
		this.GoToState(stEnemyB3PatternState);
		base.OnEnable();
	}	
	#endregion
}
