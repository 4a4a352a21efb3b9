/*
 * On every enable, resets to 20 health with bullet type 1 and a white, off-screen, unpaused state,
 * then enters its pattern state before the base enable runs.
 */
using UnityEngine;

public class EnemyA1 : EntityClass {
	public EnemyA1(){

	}
	#region Private Method
	virtual protected void InitStats() {
		_maxHealth = 20.0f;
		_bulletType = 1;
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
		this.GoToState(stEnemyA1PatternState);
		base.OnEnable();
	}	
	#endregion
	
}
