/*
 * Drives the game from a console. It stores up to two URLs from the command line for the scenes,
 * registers the scenes, loads Menu and lets the player run before any input is read. A background
 * thread copies standard input into a blocking collection. The main loop then runs every queued
 * line as a command before each frame, for as long as the application plays. Commands find active
 * objects by path and act on them. A failing command prints its message instead of ending the
 * loop.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: registers the scenes, loads Menu, runs frames in real time and
/// reads one command a line from standard input.
/// </summary>
internal static class Program {
	static void Main(string[] args) {
		// A missing URL is stored as an empty string, never null, so Scenes can test its Length.
		Scenes.itemsURL = args.Length > 0 ? args[0] : "";
		Scenes.timeURL = args.Length > 1 ? args[1] : "";
		Scenes.Register();
		SceneManager.LoadScene("Menu");
		Player.Run(0.1f);

		BlockingCollection<string> lines = new BlockingCollection<string>();
		// The reader is a background thread, so a ReadLine that is still blocked does not keep the
		// process alive once the main loop ends.
		new Thread(() => {
			for (string line; (line = Console.ReadLine()) != null; ) lines.Add(line);
			// End of input becomes a quit command, so piping a finished script in ends the
			// program.
			lines.Add("quit");
		}) { IsBackground = true }.Start();

		while (Application.isPlaying) {
			// Checking isPlaying again means no further queued line runs once a command has ended
			// play.
			while (Application.isPlaying && lines.TryTake(out string line)) {
				Console.WriteLine("> " + line);
				// Empty tokens are dropped, so repeated spaces are harmless, and a blank line
				// gives an empty array that Command ignores.
				Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
			}
			Player.Frame();
			// Sleeping 16 ms between frames gives roughly 60 frames a second.
			Thread.Sleep(16);
		}
	}

	static void Command(string[] words) {
		if (words.Length == 0) return;
		// A missing word (IndexOutOfRangeException), an unknown key name or a bad number is caught
		// here and printed.
		try {
			switch (words[0]) {
			case "tap":
				// tap respects Button.interactable, so a disabled button is reported instead of
				// firing.
				Button button = Find(words[1]).GetComponent<Button>();
				if (button.interactable) button.onClick.Invoke();
				else Console.WriteLine(words[1] + " is not interactable");
				break;
			case "key": Input.Hold(Enum.Parse<KeyCode>(words[1]), 5); break;
			// send passes at most one argument, typed by Arg: "send menu X 3" sends message X with
			// the int 3, and "send menu X true" sends it with the bool true.
			case "send": Find(words[1]).SendMessage(words[2], words.Length > 3 ? Arg(words[3]) : null); break;
			case "move": Find(words[1]).transform.position = new Vector3(Num(words[2]), Num(words[3]), Num(words[4])); break;
			case "install": Android.installed.Add(words[1]); break;
			case "show": Show(Find(words[1])); break;
			case "wait": Player.Run(Num(words[1])); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		} catch (Exception e) {
			Console.WriteLine("command failed: " + e.Message);
		}
	}

	/// <summary>
	/// GameObject.Find only sees active objects, so nothing under an inactive parent or hidden node
	/// can be reached by path.
	/// </summary>
	static GameObject Find(string path) {
		GameObject go = GameObject.Find(path);
		if (go == null) throw new ArgumentException("no active object " + path);
		return go;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on any locale.
	/// </summary>
	static float Num(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static object Arg(string word) {
		// Int is tried before bool, and anything else stays a string: "1" gives an int, "True" a
		// bool and "abc" the string itself.
		if (int.TryParse(word, out int i)) return i;
		if (bool.TryParse(word, out bool b)) return b;
		return word;
	}

	// The object's state, its children, and each component's simple public values.
	static void Show(GameObject go) {
		Console.WriteLine(go.name + " active=" + go.activeInHierarchy + " children=["
			+ string.Join(", ", Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name)) + "]");
		foreach (Component c in go.GetComponents<Component>()) {
			// Members declared on Component or UnityEngine.Object are skipped, as are indexers.
			// Simple returns "" for reference values it cannot print, so those entries end in "="
			// and are filtered out.
			var values = c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
				.Where(m => m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object) && (m is FieldInfo || m is PropertyInfo p && p.GetIndexParameters().Length == 0))
				.Select(m => m.Name + "=" + Simple(m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c)))
				.Where(s => !s.EndsWith("="));
			// An Animator is also printed through its own ToString.
			Console.WriteLine("  " + c.GetType().Name + (c is Animator ? " " + c : "") + ": " + string.Join(" ", values));
		}
	}

	static string Simple(object value) {
		// A texture prints as its size, e.g. 256x128. Another Unity object prints as its name, or
		// as null when it compares equal to null.
		if (value is Texture t) return t.width + "x" + t.height;
		if (value is UnityEngine.Object o) return o == null ? "null" : o.name;
		if (value is string) return "'" + value + "'";
		return value == null ? "null" : value is ValueType ? value.ToString() : "";
	}
}
