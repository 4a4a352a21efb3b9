/*
 * Type-3 enemy with bullet type 2. Each enable sets health to 4 × stage and starts move-and-shoot.
 */
using UnityEngine;
using pumpkin.display;

public class EnemyTypeC : EnemyClass {
	protected override void Awake ()
	{
		_type = 3;
		_bulletType = 2;
		base.Awake ();
	}
	
	protected override void OnEnable ()
	{
		maxHealth = 4f * GameController.Stage;
		health = maxHealth;
		base.OnEnable ();
		GoToState(stEnemyStateMoveNShoot);
	}
	

}
