/*
 * On every enable, resets to 60 health with bullet type 2 and a white, off-screen, unpaused state,
 * then enters the B2 pattern state before the base enable runs.
 */
using UnityEngine;

public class EnemyB2 : EntityClass {
	public EnemyB2(){

	}
	#region Private Method
	virtual protected void InitStats() {
		_maxHealth = 60.0f;
		_bulletType = 2;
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
		this.GoToState(stEnemyB2PatternState);
		base.OnEnable();
	}
		
	#endregion
}
