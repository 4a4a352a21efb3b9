/*
 * Boss state with only a boss reference and no overridden callbacks.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BossStateIdle : FSMState {
	[NonSerialized]
	public BossClass boss;
	public BossStateIdle ()
	{
	}
}
