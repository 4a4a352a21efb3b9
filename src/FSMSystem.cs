using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The first state added becomes current without OnEnter, so StartFSM can enter it. GoToState runs
/// OnExit of the current state, then OnEnter of the new one, even when both are the same.
/// </summary>
public class FSMSystem : MonoBehaviour
{
	private List<FSMState> _states = new List<FSMState>();
	private FSMState _currentState;

	public FSMState CurrentState {
		get {
			return _currentState;
		}
	}

	public void AddState(FSMState state)
	{
		if (state == null || _states.Contains(state))
			return;

		_states.Add(state);
		if (_currentState == null)
			_currentState = state;
	}

	public void GoToState(FSMState state)
	{
		if (_currentState != null)
			_currentState.OnExit();

		_currentState = state;
		_currentState.OnEnter();
	}
}
