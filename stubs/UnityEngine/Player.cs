// Stand-in for the Unity player loop, for the host (the example and the tests): scenes, frames in
// real time, messages in Unity's lifecycle order, coroutines, Instantiate's cloning, and destruction
// and scene loads at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine {
	public static class Player {
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		internal static string pendingScene;
		internal static Stopwatch clock = Stopwatch.StartNew();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static int frameCount;

		public static void AddScene(string name, System.Action build) { scenes[name] = build; }

		// Forgets every object, scene, coroutine and stand-in state, as a fresh start of the player.
		public static void Reset() {
			roots.Clear(); destroyQueue.Clear(); scenes.Clear(); coroutines.Clear();
			pendingScene = null; frameCount = 0; clock.Restart(); Time.time = 0;
			SceneManagement.SceneManager.sceneLoaded = null;
			Input.held.Clear();
			Input.Tick();
			Screen.SetResolution(1920, 1080, true);
			Application.platform = RuntimePlatform.Android; Application.isPlaying = true; Application.ClearLogListeners();
			Android.installed.Clear();
			UniRx.MainThreadDispatcher.queue.Clear();
			AppodealAds.Unity.Api.Appodeal.Reset();
			AC.GlobalVariables.vars.Clear();
		}

		public static void Frame() {
			frameCount++;
			float now = Time.realtimeSinceStartup;
			// Real, unscaled time with only a tiny floor; Unity's deltaTime is scaled by
			// Time.timeScale and capped by Time.maximumDeltaTime.
			Time.deltaTime = Math.Max(now - Time.time, 0.0001f);
			Time.time = now;
			UniRx.MainThreadDispatcher.Drain();
			List<Behaviour> live = new List<Behaviour>();
			foreach (GameObject go in ActiveObjects())
				foreach (Component c in go.components) if (c is Behaviour b && b.awoken) live.Add(b);
			foreach (Behaviour b in live) if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
			foreach (Behaviour b in live) if (b.started && Runs(b)) Send(b, "Update");
			Resume(false);
			Input.Tick();
			Resume(true);
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingScene != null) LoadNow();
		}

		// Runs frames until the condition holds (true) or the seconds pass (false).
		public static bool RunUntil(Func<bool> condition, float seconds = 10) {
			float end = Time.realtimeSinceStartup + seconds;
			while (!condition()) {
				if (Time.realtimeSinceStartup > end) return false;
				Frame();
				Thread.Sleep(2);
			}
			return true;
		}

		public static void Run(float seconds) { RunUntil(() => false, seconds); }

		static bool Runs(Behaviour b) { return b.enabled && !b.destroyed && b.go.activeInHierarchy; }

		static void LoadNow() {
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in roots.ToArray()) if (!go.keep) DestroyNow(go);
			List<GameObject> kept = new List<GameObject>(roots);
			scenes[name]();
			foreach (GameObject go in roots.ToArray()) if (!kept.Contains(go) && go.activeSelf) Wake(go);
			SceneManagement.SceneManager.sceneLoaded?.Invoke(new SceneManagement.Scene { name = name }, SceneManagement.LoadSceneMode.Single);
		}

		/// <summary>
		/// Sends no OnDestroy; Unity calls OnDestroy on the behaviours of a destroyed object or
		/// component that had been awoken.
		/// </summary>
		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject go) {
				if (go.activeInHierarchy) Deactivate(go);
				Walk(go, g => { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }, false);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform); else roots.Remove(go);
			} else if (o is Component c) {
				if (c is Behaviour b && b.awoken && b.enabled && c.go.activeInHierarchy) Send(b, "OnDisable");
				c.destroyed = true;
				c.go.components.Remove(c);
			}
		}

		// Depth first; with activeOnly, children that are not active themselves are skipped.
		internal static void Walk(GameObject go, Action<GameObject> visit, bool activeOnly) {
			visit(go);
			foreach (Transform child in go.transform.children.ToArray())
				if (!activeOnly || child.gameObject.activeSelf) Walk(child.gameObject, visit, activeOnly);
		}

		internal static List<GameObject> ActiveObjects() {
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) if (root.activeInHierarchy) Walk(root, all.Add, true);
			return all;
		}

		// Awake once, then OnEnable, for each behaviour of an object that has become active.
		internal static void Wake(GameObject root) {
			Walk(root, go => {
				foreach (Component c in go.components.ToArray())
					if (c is Behaviour b && go.activeInHierarchy) {
						if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
						if (b.enabled && !b.destroyed) Send(b, "OnEnable");
					}
			}, true);
		}

		internal static void Deactivate(GameObject root) {
			Walk(root, go => {
				foreach (Component c in go.components.ToArray()) if (c is Behaviour b && b.awoken && b.enabled) Send(b, "OnDisable");
			}, true);
		}

		internal static void Broadcast(string method, params object[] args) {
			foreach (GameObject go in ActiveObjects())
				foreach (Component c in go.components.ToArray()) if (c is Behaviour b && b.awoken) Send(b, method, args);
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			for (Type t = type; t != null; t = t.BaseType) {
				MethodInfo m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == name);
				if (m != null) return m;
			}
			return null;
		}

		// Calls a message if the component has it; an exception is logged and the frame goes on.
		internal static bool Send(Component c, string method, params object[] args) {
			MethodInfo m = FindMethod(c.GetType(), method);
			if (m == null) return false;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			} catch (Exception e) {
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(IEnumerator routine, MonoBehaviour owner) {
			Coroutine co = new Coroutine { routine = routine, owner = owner };
			Step(co);
			return co;
		}

		static void Resume(bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!ReferenceEquals(co.owner, null) && (co.owner.destroyed || !co.owner.go.activeInHierarchy)) {
					coroutines.Remove(co);
				} else if (co.endOfFrame == endOfFrame && co.resumeFrame <= frameCount && co.resumeAt <= Time.realtimeSinceStartup) {
					Step(co);
				}
			}
		}

		static void Step(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			coroutines.Remove(co);
			if (!more) return;
			// A yielded Coroutine, IEnumerator or WWW waits just one frame here, like any value
			// other than WaitForEndOfFrame and WaitForSeconds; Unity waits until that coroutine
			// finishes or the download is done.
			object wait = co.routine.Current;
			co.endOfFrame = wait is WaitForEndOfFrame;
			co.resumeFrame = co.endOfFrame ? frameCount : frameCount + 1;
			// WaitForSeconds counts real seconds here; Unity counts scaled game time, so
			// Time.timeScale stretches the wait.
			co.resumeAt = wait is WaitForSeconds w ? Time.realtimeSinceStartup + w.seconds : 0;
			coroutines.Add(co);
		}

		// Instantiate: the whole hierarchy, new components with their serialized fields copied and
		// references inside the copied hierarchy pointed at the copy's own objects.
		internal static T Clone<T>(T original, Transform parent) where T : Object {
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneTree(src, parent, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			if (copy.activeInHierarchy) Wake(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map) {
			GameObject go = new GameObject(src.name, src.transform.GetType());
			go.transform.parent = parent;
			go.SetActive(src.activeSelf);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
				if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map) {
			for (Type t = type; t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) {
						object value = CopyValue(f.GetValue(from), map, out bool copied);
						if (copied) f.SetValue(to, value);
					}
		}

		static object CopyValue(object value, Dictionary<object, object> map, out bool copied) {
			copied = true;
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (value is Events.UnityEventBase e) return e.CloneFor(map);
			Type t = value.GetType();
			if (value is Array a) {
				Array array = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map, out _), i);
				return array;
			}
			if (value is IList l && t.IsGenericType) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object x in l) list.Add(CopyValue(x, map, out _));
				return list;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false)) {
				copied = t.IsValueType;
				return copied ? value : null;
			}
			object copy = Activator.CreateInstance(t, true);
			CopyFields(value, copy, t, map);
			return copy;
		}
	}
}
