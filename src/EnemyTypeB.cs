/*
 * Type-2 enemy in the move-in-circle state. Each enable sets health to 12 × stage + distance/20.
 */
using UnityEngine;
using pumpkin.display;

public class EnemyTypeB : EnemyClass {
	protected override void Awake () {
		_type = 2;
		base.Awake();
	}

	protected override void OnEnable () {
		maxHealth = 12f * GameController.Stage + DistanceManager.Distance/20f;
		health = maxHealth;
		base.OnEnable ();
		GoToState(stEnemyStateMoveInCircle);
	}
}
