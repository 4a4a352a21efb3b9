/*
 * Type-4 enemy with bullet type 2 in the bat state. Health is 22 × stage + distance/20, set in
 * Awake and on every enable; stage 1 at distance 200 gives 32.
 */
using UnityEngine;
using pumpkin.display;

public class EnemyTypeD : EnemyClass {
	
	
	protected override void Awake () {
		_type = 4;
		_bulletType = 2;
		maxHealth = 22f * GameController.Stage + DistanceManager.Distance/20f;
		health = maxHealth;
		base.Awake();
	}
	
	protected override void OnEnable () {
		maxHealth = 22f * GameController.Stage  + DistanceManager.Distance/20f;
		health = maxHealth;
		base.OnEnable ();
		GoToState(stEnemyStateMoveBat);
	}
}
