/*
 * End state for a boss: a dead boss gets an explosion and is recycled after a delay, and a living
 * boss is sent back to the entry state.
 */
using System.Collections;
using UnityEngine;
using System;

[System.Serializable]
public class BossStateDestroyed : FSMState {
	[NonSerialized]
	public BossClass boss;
	public BossStateDestroyed ()
	{
	}

	public override void OnEnter()
	{
		if(boss.IsDead())
		{
			boss.StartCoroutine (Destroyed ());
		}
		else
		{
			boss.GoToState (boss.stBossStateEntry);
		}
	}

	private void SetShootParameter()
	{

	}

	public override void OnExit()
	{

	}

	public override void OnUpdate()
	{

	}

	public override void OnCoroutineUpdate()
	{

	}

	private void UpdateMovement()
	{

	}

	private IEnumerator Destroyed()
	{
		// The explosion spawns 4.5 s after entry at the boss's position and local rotation, and
		// the boss is recycled right after.
		yield return new WaitForSeconds(4.5f);
		EnemyDispenser.Instance ().GetBossExplotion.Spawn (boss.transform.position, boss.transform.localRotation);
		boss.Recycle ();
	}
}
