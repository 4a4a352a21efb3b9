/*
 * On every enable, resets to 200 health with bullet type 1 and a white, off-screen, unpaused
 * state, then enters the same pattern state EnemyA1 uses.
 */
using UnityEngine;

public class EnemyD1 : EntityClass {
	public EnemyD1(){

	}
	#region Private Method
	virtual protected void InitStats() {
		_maxHealth = 200.0f;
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
