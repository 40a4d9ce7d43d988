// Stand-in for UnityEngine.Events: listeners kept as delegates, which Instantiate copies.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase {
		internal List<Delegate> calls = new List<Delegate>();

		// A listener on an object inside the copied hierarchy is pointed at the copy's object.
		internal UnityEventBase CloneFor(Dictionary<object, object> map) {
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (Delegate d in calls)
				copy.calls.Add(d.Target is Object o && map.TryGetValue(o, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d);
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
	}

	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
	}
}
