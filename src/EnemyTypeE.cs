/*
 * Type-5 enemy. Awake sets health to 500, but each enable replaces it with 12 × stage +
 * distance/5; stage 1 at distance 100 gives 32.
 */
using UnityEngine;
using pumpkin.display;

public class EnemyTypeE : EnemyClass {

	protected override void Awake () {
		_type = 5;
		_bulletType = 2;
		maxHealth = 500f;
		health = maxHealth;
		base.Awake();
	}

	protected override void OnEnable () {
		maxHealth = 12f * GameController.Stage  + DistanceManager.Distance/5f;
		health = maxHealth;
		base.OnEnable ();
		GoToState(stEnemyStateMove);
	}
	
}
