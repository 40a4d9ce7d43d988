// Stand-in for Unity's value types and static services: math, time, screen, input, application
// and the log (printed to the console and raised on Application.logMessageReceived).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 currentVelocity, float smoothTime, float maxSpeed, float deltaTime) {
			Vector3 velocity = currentVelocity;
			Vector2 result = Vector3.SmoothDamp(current, target, ref velocity, smoothTime, maxSpeed, deltaTime);
			currentVelocity = velocity;
			return result;
		}
		/// <summary>
		/// Prints floats in full; Unity rounds each to a fixed number of decimals.
		/// </summary>
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0, 1); }

		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) {
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, float.PositiveInfinity, Time.deltaTime);
		}

		// A critically damped spring: eases toward target over about smoothTime, never overshooting.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime) {
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, k = omega * deltaTime;
			float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
			Vector3 change = current - target;
			float maxChange = maxSpeed * smoothTime;
			if (change.magnitude > maxChange) change = change * (maxChange / change.magnitude);
			Vector3 temp = (currentVelocity + change * omega) * deltaTime;
			currentVelocity = (currentVelocity - temp * omega) * decay;
			Vector3 result = current - change + (change + temp) * decay;
			if (Dot(target - current, result - target) > 0) {
				result = target;
				currentVelocity = zero;
			}
			return result;
		}
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		/// <summary>
		/// Floats printed in full; Unity's Color.ToString rounds each to three decimals.
		/// </summary>
		public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Mathf {
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float InverseLerp(float a, float b, float value) { return a == b ? 0 : Clamp((value - a) / (b - a), 0, 1); }
		public static bool Approximately(float a, float b) {
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
		}
	}

	public static class Time {
		/// <summary>
		/// Real seconds since the player clock started, set once per frame; Unity's Time.time is
		/// game time scaled by Time.timeScale.
		/// </summary>
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)Player.clock.Elapsed.TotalSeconds; } }
	}

	public static class Screen {
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static int sleepTimeout { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		/// <summary>
		/// Takes effect at once and ignores fullscreen; Unity applies the new size when the current
		/// frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		internal static Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		// Stand-in only: the host holds a key down for a number of frames; it goes down on the first.
		public static void Hold(KeyCode key, int frames) {
			if (!held.ContainsKey(key)) down.Add(key);
			held[key] = frames;
		}
		internal static void Tick() {
			down.Clear();
			foreach (KeyCode key in new List<KeyCode>(held.Keys)) if (--held[key] <= 0) held.Remove(key);
		}
	}

	public enum RuntimePlatform { Android, LinuxPlayer }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void ClearLogListeners() { logMessageReceived = null; }
		internal static void Raise(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }

		// Settable in the stand-in; a fresh player starts as Android.
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isPlaying { get; internal set; } = true;
		public static string persistentDataPath {
			// A folder under the system temp path, created on each read; Unity gives a
			// per-application data path on the device.
			get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-persistent")).FullName; }
		}
		/// <summary>
		/// Only logs the URL; Unity opens it in the device's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }
		/// <summary>
		/// Nothing exits, unlike Unity's player: after OnApplicationQuit is sent, frames keep
		/// running if the host calls them.
		/// </summary>
		public static void Quit() {
			Debug.Log("[Application] Quit");
			Player.Broadcast("OnApplicationQuit");
			isPlaying = false;
		}
	}

	public static class Debug {
		public static void Log(object message) { Write(message + "", "", LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Write(message + "", "", LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace + "", LogType.Exception); }
		static void Write(string message, string stackTrace, LogType type) {
			Console.WriteLine(type == LogType.Log ? message : "[" + type + "] " + message);
			Application.Raise(message, stackTrace, type);
		}
	}

	public class UnityException : Exception {
		public UnityException(string message) : base(message) {}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}
	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName, int order) {}
	}
}

namespace UnityEngine.Serialization {
	public class FormerlySerializedAs : Attribute {
		public FormerlySerializedAs(string oldName) {}
	}
}
