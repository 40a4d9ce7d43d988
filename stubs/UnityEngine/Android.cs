// Stand-in for the Android device as the scripts reach it through Unity's Java bridge: the current
// activity, its package manager, intents, Uri.fromFile and java.io.File. A started activity is
// printed as one tagged line; any other Java call throws.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Android {
		// The host's list of installed packages.
		public static HashSet<string> installed = new HashSet<string>();
	}

	public class AndroidJavaObject : IDisposable {
		protected string className;
		string text, action, type;
		List<string> extras = new List<string>();

		protected AndroidJavaObject() {}
		public AndroidJavaObject(string className, params object[] args) {
			this.className = className;
			// Constructor arguments are kept only for java.io.File. An Intent's arguments are
			// dropped, unlike Unity, which passes them to the Java constructor, and any other
			// class throws here.
			if (className == "java.io.File") text = (string)args[0];
			else if (className != "android.content.Intent") Invoke("<init>", args);
		}

		static AndroidJavaObject Make(string className, string text = null, string action = null) {
			return new AndroidJavaObject { className = className, text = text, action = action };
		}

		public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
		public T GetStatic<T>(string fieldName) { return (T)Invoke(fieldName, null); }
		/// <summary>
		/// Dispose does nothing in this stub, while Unity's releases the reference to the Java
		/// object.
		/// </summary>
		public void Dispose() {}
		public override string ToString() { return text; }

		object Invoke(string member, object[] args) {
			switch (className + "." + member) {
			case "com.unity3d.player.UnityPlayer.currentActivity": return Make("android.app.Activity");
			case "android.app.Activity.getPackageManager": return Make("android.content.pm.PackageManager");
			case "android.content.pm.PackageManager.getLaunchIntentForPackage":
				string package = (string)args[0];
				return Android.installed.Contains(package) ? Make("android.content.Intent", package, "android.intent.action.MAIN") : null;
			case "android.app.Activity.startActivity":
				AndroidJavaObject intent = (AndroidJavaObject)args[0];
				if (intent == null) throw new NullReferenceException("startActivity: the intent is null");
				Debug.Log("[Android] startActivity action=" + intent.action + (intent.text != null ? " package=" + intent.text : "")
					+ (intent.type != null ? " type=" + intent.type : "") + (intent.extras.Count > 0 ? " extras={" + string.Join(", ", intent.extras) + "}" : ""));
				return null;
			case "android.content.Intent.ACTION_SEND": return "android.intent.action.SEND";
			case "android.content.Intent.EXTRA_TEXT": return "android.intent.extra.TEXT";
			case "android.content.Intent.EXTRA_STREAM": return "android.intent.extra.STREAM";
			case "android.content.Intent.setAction": action = (string)args[0]; return this;
			case "android.content.Intent.setType": type = (string)args[0]; return this;
			case "android.content.Intent.putExtra": extras.Add(args[0] + "=" + args[1]); return this;
			case "android.net.Uri.fromFile": return Make("android.net.Uri", "file://" + args[0]);
			case "java.io.File.exists": return File.Exists(text);
			}
			throw new InvalidOperationException("The Android stand-in has no " + className + "." + member);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { this.className = className; }
	}
}
