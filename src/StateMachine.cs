/*
 * Drives states as a coroutine: each state gets BeginEnter, the transition's enter steps and
 * EndEnter, then runs its Execute steps until it raises OnBeginExit. After that, the transition's
 * exit steps and EndExit run before the next state begins. A null next state ends the enumeration.
 */
using System.Collections;

public class StateMachine : IStateMachine {

	IState state, nextState;
	IStateTransition transition;
	bool exitRequested;

	public StateMachine(IState initialState)
	{
		State = initialState;
		state.EndEnter ();
	}

	public IEnumerable Execute()
	{
		while (true) {
			// If we're in graph trversal
			IEnumerator stateSteps = state.Execute().GetEnumerator();
			while(!exitRequested && stateSteps.MoveNext())
				yield return stateSteps.Current;

			// Wait while transitioning
			while(!exitRequested)
				yield return null;
			// Reset before the next state so that its own exit request is detected.
			exitRequested = false;

			state.OnBeginExit -= HandleStateBeginExit;

			// If the state requested to stop the state machine
			if(nextState == null)
				break;

			foreach(object _ in transition.Exit()) yield return _;
			state.EndExit ();

			State = nextState;
			nextState = null;

			foreach(object _ in transition.Enter()) yield return _;
			transition = null;

			state.EndEnter ();
		}
	}

	IState State {
		set {
			state = value;
			state.OnBeginExit += HandleStateBeginExit;
			state.BeginEnter ();
		}
	}

	void HandleStateBeginExit (object sender, StateBeginExitEventArgs e)
	{
		nextState = e.NextState;
		transition = e.Transition;
		exitRequested = true;
	}

}
