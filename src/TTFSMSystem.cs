using System.Collections.Generic;

/// <summary>
/// A plain state machine with no update loop. GoToState enters the new state at once, also from
/// inside another state's OnEnter or a request callback, and accepts no current state.
/// </summary>
public class TTFSMSystem
{
	private List<TTFSMState> states = new List<TTFSMState>();

	public void AddState(TTFSMState state)
	{
		if (!states.Contains(state))
			states.Add(state);
	}

	public void GoToState(TTFSMState state)
	{
		state.OnEnter();
	}
}
