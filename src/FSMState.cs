using System;

/// <summary>
/// Base of every pattern state. The owner's Update and FixedUpdate tick the current state, so the
/// defaults do nothing.
/// </summary>
[Serializable]
public class FSMState
{
	public FSMState()
	{
	}

	public virtual void OnEnter()
	{
	}

	public virtual void OnExit()
	{
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnCoroutineUpdate()
	{
	}
}
