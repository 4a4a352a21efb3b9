/*
 * Movement state for a flying chest. On entry it reads the enemy's moveType and starts an iTween
 * move along the left or right named path, with sine ease-in-out. iTween sends OnPathComplete to
 * the enemy's object when the move ends. The update hooks are empty, so all motion comes from the
 * tween.
 */
using UnityEngine;
using System;

[Serializable]
public class ChestStateMoveFlyIn : FSMState
{
	private bool _inPosition;

	private Bezier bz;

	private float t;

	[NonSerialized]
	public EnemyClass enemy;

	public ChestStateMoveFlyIn()
	{
	}

	public override void OnEnter()
	{
		this.setPath(this.enemy.moveType);
	}

	public void setPath(int type)
	{
		// The integer overload of Random.Range excludes its upper bound, so the path takes 8 or 9
		// seconds.
		int time = UnityEngine.Random.Range(8, 10);
		int rnd = UnityEngine.Random.Range(0, 1);
		// A moveType other than 0 or 1 starts no tween, and the chest stays where it is.
		switch (type)
		{
		case 0:
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathFlyingChestLeft"),
				"time",
				time,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		case 1:
			iTween.MoveTo(this.enemy.gameObject, iTween.Hash(new object[]
			{
				"path",
				iTweenPath.GetPath("pathFlyingChestRight"),
				"time",
				time,
				"easetype",
				iTween.EaseType.easeInOutSine,
				"oncomplete",
				"OnPathComplete"
			}));
			break;
		}
	}

	public void removeItween()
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
}
