// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): plain objects that the static Player wakes, updates and destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string m_Name = "";
		internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		// Unity's null rules: a destroyed object equals null and is false as a bool.
		public static bool operator ==(Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return Player.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Player.Clone(original, parent); }
		public static void Destroy(Object obj) { Player.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject go in Player.ActiveObjects())
				foreach (Component c in go.components)
					if (c is T t) return t;
			return null;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool keep;
		bool m_Active = true;

		// A Transform subtype among the types (RectTransform) becomes the object's transform.
		public GameObject(string name, params Type[] types) {
			this.name = name;
			Type tt = Array.Find(types, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			Attach((Component)Activator.CreateInstance(tt));
			foreach (Type t in types) if (t != tt) Attach((Component)Activator.CreateInstance(t));
			// Behaviours added here get no Awake or OnEnable, and so no Start or Update, until a
			// scene load, Instantiate or a later reactivation wakes the object; Unity wakes them
			// as soon as they are added to an active object.
			Player.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return !destroyed && m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (value == m_Active) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (was && !value) Player.Deactivate(this);
			else if (activeInHierarchy) Player.Wake(this);
		}

		internal Component Attach(Component c) {
			c.go = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			if (activeInHierarchy) Player.Walk(this, go => { foreach (Component c in go.components) if (c is T t) found.Add(t); }, true);
			return found.ToArray();
		}

		public static GameObject Find(string name) {
			int slash = name.TrimStart('/').IndexOf('/');
			if (slash >= 0) {
				string path = name.TrimStart('/');
				foreach (GameObject root in Player.roots.ToArray())
					if (root.activeInHierarchy && root.name == path.Substring(0, slash)) {
						Transform t = root.transform.Find(path.Substring(slash + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Player.ActiveObjects()) if (go.name == name) return go;
			return null;
		}

		// Calls the method on every component that has it, public or private.
		public void SendMessage(string methodName, object value = null) {
			bool found = false;
			foreach (Component c in components.ToArray())
				found |= value == null ? Player.Send(c, methodName) : Player.Send(c, methodName, value);
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
	}

	public class Transform : Component {
		Transform m_Parent;
		internal List<Transform> children = new List<Transform>();
		[SerializeField] Vector3 m_Position;
		[SerializeField] Vector3 m_Scale = Vector3.one;

		/// <summary>
		/// Stored as given, with no parent offset: moving a parent leaves its children where they
		/// are here, while in Unity the children move with it.
		/// </summary>
		public Vector3 position { get { return m_Position; } set { m_Position = value; } }
		public Vector3 localScale { get { return m_Scale; } set { m_Scale = value; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform parent {
			get { return m_Parent; }
			set {
				if (m_Parent != null) m_Parent.children.Remove(this); else Player.roots.Remove(go);
				m_Parent = value;
				if (value != null) value.children.Add(this); else Player.roots.Add(go);
			}
		}

		// A child path such as "a/b", inactive children included.
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}

	public class RectTransform : Transform {
		[SerializeField] Vector2 m_SizeDelta;
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
	}

	public class Behaviour : Component {
		[SerializeField] bool m_Enabled = true;
		internal bool awoken, started;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (value == m_Enabled) return;
				m_Enabled = value;
				if (awoken && go.activeInHierarchy) Player.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>
		/// Starts on an inactive object too; Unity refuses, with a logged error, to start a
		/// coroutine on an inactive game object.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(routine, this); }
		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine((IEnumerator)Player.FindMethod(GetType(), methodName).Invoke(this, null));
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal float resumeAt;
		internal int resumeFrame;
		internal bool endOfFrame;
	}

	public class YieldInstruction {}
	public class WaitForEndOfFrame : YieldInstruction {}
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
