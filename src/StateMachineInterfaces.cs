/*
 * Declares state, machine and transition contracts whose steps run as IEnumerable sequences;
 * IState fixes the exit event args to StateBeginExitEventArgs.
 */
using System;
using System.Collections;

public interface IBaseState<T> where T : EventArgs
{
	void BeginEnter();
	void EndEnter();
	IEnumerable Execute();
	event EventHandler<T> OnBeginExit;
	void EndExit();
}

public interface IState : IBaseState<StateBeginExitEventArgs> {}

public interface IStateMachine
{
	IEnumerable Execute();
}

public interface IStateTransition
{
	IEnumerable Exit();
	IEnumerable Enter();
}
