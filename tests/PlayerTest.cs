using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh stand-in player with the example's scenes and records every log line.
/// </summary>
public abstract class PlayerTest {
	protected List<string> log = new List<string>();

	protected PlayerTest() { Restart(); }

	protected void Restart() {
		Player.Reset();
		Application.logMessageReceived += (message, stackTrace, type) => { lock (log) log.Add(message); };
		foreach (string file in Directory.GetFiles(Application.persistentDataPath)) File.Delete(file);
		Scenes.itemsURL = "";
		Scenes.timeURL = "";
		Scenes.Register();
	}

	protected void Load(string scene) {
		SceneManager.LoadScene(scene);
		Player.Frame();
		Player.Frame();
	}

	// The menu makes the hub; the game scene is loaded after it, as the player reaches it.
	protected void LoadGame() {
		Load("Menu");
		Load("Game");
	}

	protected bool Logged(string line) { lock (log) return log.Contains(line); }
	protected int Count(string line) { lock (log) return log.FindAll(l => l == line).Count; }
	protected void Until(Func<bool> condition, float seconds = 10) { Assert.True(Player.RunUntil(condition, seconds)); }
	protected static T Get<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }
	protected static void Tap(string path) { Get<Button>(path).onClick.Invoke(); }
	protected static string FileURL(string path) { return new Uri(path).AbsoluteUri; }
}
