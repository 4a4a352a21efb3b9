/*
 * Type-1 enemy entering through the move-in state. SetParameter sets health to 10 × stage × lv;
 * for example, stage 3 and lv 2 give 60.
 */
using UnityEngine;
using pumpkin.display;

public class EnemyTypeA : EnemyClass {

	protected override void Awake () {
		_type = 1;
		_lv = 2;
		_bulletType = 1;
		base.Awake();
	}

	protected override void OnEnable () {
		base.OnEnable ();
		GoToState(stEnemyStateMoveIn);
	}
	
	public override void SetParameter (int lv) {
		base.SetParameter (lv);
		maxHealth = 10f * GameController.Stage * lv;
		health = maxHealth;
		
	}

}
