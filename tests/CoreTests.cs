/*
 * Checks three core pieces: StateMachine's enter, step and exit order, recorded in the static
 * trace shared by the State and Transition fakes; a colour round trip through ColorHSV; and the
 * observable from WWWHelper.GetWWW, whose callbacks each Recorder keeps as a list of strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class CoreTests : PlayerTest {
	static List<string> trace = new List<string>();

	class State : IState {
		string name;
		public State(string name) { this.name = name; }
		public event EventHandler<StateBeginExitEventArgs> OnBeginExit;
		/// <summary>
		/// Raising OnBeginExit is how a state asks the machine to change; the change runs during
		/// the next MoveNext.
		/// </summary>
		public void Exit(IState next, IStateTransition transition) { OnBeginExit(this, new StateBeginExitEventArgs(next, transition)); }
		public void BeginEnter() { trace.Add(name + ".BeginEnter"); }
		public void EndEnter() { trace.Add(name + ".EndEnter"); }
		public void EndExit() { trace.Add(name + ".EndExit"); }
		public IEnumerable Execute() {
			for (int i = 1; i <= 3; i++) yield return name + i;
		}
	}

	class Transition : IStateTransition {
		public IEnumerable Exit() { trace.Add("Transition.Exit"); yield break; }
		public IEnumerable Enter() { trace.Add("Transition.Enter"); yield break; }
	}

	[Fact]
	public void StateMachineStepsAStateAndChangesStateInOrder() {
		trace.Clear();
		State a = new State("a"), b = new State("b");
		// State a is entered before the first MoveNext.
		IEnumerator steps = new StateMachine(a).Execute().GetEnumerator();
		Assert.Equal(new[] { "a.BeginEnter", "a.EndEnter" }, trace);
		steps.MoveNext();
		Assert.Equal("a1", steps.Current);
		a.Exit(b, new Transition());
		trace.Clear();
		steps.MoveNext();
		// The change runs transition exit, old state exit, new state enter, transition enter, then
		// steps the new state.
		Assert.Equal(new[] { "Transition.Exit", "a.EndExit", "b.BeginEnter", "Transition.Enter", "b.EndEnter" }, trace);
		Assert.Equal("b1", steps.Current);
		// Exiting with no next state ends the enumeration.
		b.Exit(null, null);
		Assert.False(steps.MoveNext());
	}

	[Fact]
	public void ColoursGoToHSVAndBackUnchanged() {
		// Includes zero-saturation greys and black, and alpha values below one; the tolerance is
		// 1e-5.
		Color[] colours = { new Color(1, 0, 0), new Color(1, 1, 0, 0.5f), new Color(0, 1, 1), new Color(0, 0, 1), new Color(1, 0, 1), new Color(0.2f, 0.6f, 0.4f, 0.8f), new Color(0, 0, 0), new Color(0.5f, 0.5f, 0.5f, 0.3f) };
		foreach (Color colour in colours) {
			Color back = new ColorHSV(colour).ToColor();
			Assert.Equal(new[] { colour.r, colour.g, colour.b, colour.a }, new[] { back.r, back.g, back.b, back.a }, (x, y) => Math.Abs(x - y) < 1e-5f);
		}
	}

	class Recorder : IObserver<string> {
		public List<string> seen = new List<string>();
		public void OnNext(string value) { seen.Add("next " + value); }
		public void OnError(Exception error) { seen.Add("error"); }
		public void OnCompleted() { seen.Add("completed"); }
	}

	[Fact]
	public void GetWWWEmitsTheTextOnceOrAnErrorOrNothingWhenDisposed() {
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "hello");
		Recorder ok = new Recorder(), failed = new Recorder(), disposed = new Recorder();
		WWWHelper.GetWWW(FileURL(file)).Subscribe(ok);
		WWWHelper.GetWWW(FileURL(file + ".missing")).Subscribe(failed);
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		// The listener is open but never answers, and the subscription is disposed at once, so
		// nothing may reach disposed.
		WWWHelper.GetWWW("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/").Subscribe(disposed).Dispose();
		Until(() => ok.seen.Count == 2 && failed.seen.Count == 1);
		silent.Stop();
		// Leaves time for any late callback before checking.
		Player.Run(0.3f);
		Assert.Equal(new[] { "next hello", "completed" }, ok.seen);
		Assert.Equal(new[] { "error" }, failed.seen);
		Assert.Empty(disposed.seen);
	}
}
