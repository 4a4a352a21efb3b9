using System;

/// <summary>
/// A state of a plain TTFSMSystem. OnEnter runs as soon as the machine enters it.
/// </summary>
[Serializable]
public class TTFSMState
{
	public virtual void OnEnter()
	{
	}
}
