/*
 * Move state that never moves the enemy itself. On each OnUpdate it only checks whether the
 * enemy's y has dropped to _recycleArea, and if so it logs and recycles the enemy.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyStateMove : FSMState
{
	[NonSerialized]
	public EnemyClass enemy;

	public EnemyStateMove()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnExit()
	{
	}

	public override void OnUpdate()
	{
		this.UpdateMovement();
	}

	public override void OnCoroutineUpdate()
	{
	}

	private void UpdateMovement()
	{
		if (this.enemy.transform.position.y > this.enemy._recycleArea)
		{
			return;
		}
		UnityEngine.Debug.Log("Remove Enemy Outside Ingame camera");
		this.enemy.RecycleEnemy();
	}
}
