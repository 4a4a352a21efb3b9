/*
 * On every enable, resets to 60 health with bullet type 2 and enters its pattern state. InitStats
 * sets the move type back to 0, so SetParameter must be called after enabling.
 */
using UnityEngine;

public class EnemyA2 : EntityClass {
	public EnemyA2(){

	}
	#region Private Method
	virtual protected void InitStats() {
		_maxHealth = 60.0f;
		_health = _maxHealth;
		_bulletType = 2;
		_isDead = false;
		_onScreen = false;
		_isPause = false;
		_healthP = 1.0f;
		_moveType = 0;
		_sprite.color = Color.white;
	}
	
	virtual protected void OnEnable() {
		InitStats();
		this.GoToState(stEnemyA2PatternState);
		base.OnEnable();
	}
	
	public void SetParameter(int moveType,int patternType) {
		_moveType = moveType;
	}
	#endregion
}
