/*
 * State used after death. Each coroutine tick moves the enemy along transform.up at _speed until
 * its y falls to _recycleArea, and then recycles it. Each frame, OnUpdate freezes the death clip
 * once it reaches frame 20.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyStateDestroyed : FSMState
{
	private float travelledDistance;

	private float moveDistance;

	[NonSerialized]
	public EnemyClass enemy;

	public EnemyStateDestroyed()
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
		// This fires only once, because isStop becomes true. The main clip must be on frame 2, the
		// dead frame that FlyingChest.getDamage selects before it resets isStop to false.
		if (this.enemy.isDead && !this.enemy.isStop && this.enemy.mv.movieClip.currentFrame == 2 && this.enemy.enemyDeadMv.currentFrame >= 20)
		{
			this.enemy.enemyDeadMv.gotoAndStop(20);
			this.enemy.isStop = true;
		}
	}

	public override void OnCoroutineUpdate()
	{
		this.UpdateMovement();
	}

	private void UpdateMovement()
	{
		// Above the recycle line the enemy keeps moving. At or below it, the enemy is recycled
		// instead.
		if (this.enemy.transform.position.y > this.enemy._recycleArea)
		{
			this.enemy.transform.position += this.enemy.transform.up * (this.enemy._speed * Time.deltaTime);
		}
		else
		{
			this.enemy.RecycleEnemy();
		}
	}
}
