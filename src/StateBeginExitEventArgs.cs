/*
 * Carries the next state and the transition to run; StateMachine stops when NextState is null.
 */
using System;

public class StateBeginExitEventArgs : EventArgs {

	public StateBeginExitEventArgs(IState nextState, IStateTransition transition)
	{
		NextState = nextState;
		Transition = transition;
	}

	public IState NextState { get; private set; }
	public IStateTransition Transition { get; private set; }
}
