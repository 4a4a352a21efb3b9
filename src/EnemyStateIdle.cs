/*
 * Idle state that overrides no FSMState hooks and only carries the enemy reference.
 */
using System;

[Serializable]
public class EnemyStateIdle : FSMState
{
	[NonSerialized]
	public EnemyClass enemy;

	public EnemyStateIdle()
	{
	}
}
