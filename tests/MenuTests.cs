/*
 * Follows the main menu's play button: with no save file it starts a new game, and with one it
 * opens a continue panel whose buttons continue, cancel or restart. Each start logs a GamePlay
 * event and shows the loading panel at once, and the Game scene appears only a frame later.
 */
using System.IO;
using SylaVio;
using UnityEngine;
using Xunit;

public class MenuTests : PlayerTest {
	const string Play = "menu/main(Clone)/gamePlayButton";
	/// <summary>
	/// The save file whose presence decides whether the continue panel opens.
	/// </summary>
	static string Save { get { return Path.Combine(Application.persistentDataPath, "save_0.save"); } }

	[Fact]
	public void NewGameLogsShowsLoadingAndLoadsTheGame() {
		Load("Menu");
		Tap(Play);
		Assert.True(Logged("[Analytics] New Game {Category=GamePlay, Desctiption=, Value=0}"));
		Assert.True(Logged("[AppMetrica] New Game {Category=GamePlay, Desctiption=, Value=0}"));
		Assert.NotNull(GameObject.Find("menu/loading(Clone)"));
		Player.Frame();
		Assert.NotNull(GameObject.Find("player"));
	}

	[Fact]
	public void ContinueLoadsTheSavedScene() {
		// Its content names the scene to continue into.
		File.WriteAllText(Save, "Game");
		Load("Menu");
		Tap(Play);
		Tap("menu/continue(Clone)/continueButton");
		Assert.True(Logged("[Analytics] Continue Game {Category=GamePlay, Desctiption=, Value=0}"));
		Assert.NotNull(GameObject.Find("menu/loading(Clone)"));
		Player.Frame();
		Assert.NotNull(GameObject.Find("player"));
	}

	[Fact]
	public void RestartDeletesTheSaveAndCancelClosesThePanel() {
		File.WriteAllText(Save, "Game");
		Load("Menu");
		Tap(Play);
		// Cancel removes the panel only after a frame.
		Tap("menu/continue(Clone)/cancelButton");
		Player.Frame();
		Assert.Null(GameObject.Find("menu/continue(Clone)"));

		Tap(Play);
		Tap("menu/continue(Clone)/newGameButton");
		Assert.True(Logged("[AppMetrica] Restart Game {Category=GamePlay, Desctiption=, Value=0}"));
		// Restarting deletes the save before the scene loads.
		Assert.False(File.Exists(Save));
		Player.Frame();
		Assert.NotNull(GameObject.Find("player"));
	}

	[Fact]
	public void LoadSceneShowsLoadingThenLoadsAfterTheFrame() {
		Load("Menu");
		GameObject.Find("menu").SendMessage("LoadScene", "Game");
		Assert.NotNull(GameObject.Find("menu/loading(Clone)"));
		Assert.Null(GameObject.Find("player"));
		Player.Frame();
		Assert.NotNull(GameObject.Find("player"));
	}

	[Fact]
	public void HubIsMadeOnceKeptAndLogsEachLoadedScene() {
		Load("Menu");
		Common common = Object.FindObjectOfType<Common>();
		Assert.Equal("common", common.name);
		Load("Game");
		Assert.True(Logged("[Analytics] Screen: Game"));
		Assert.True(Logged("[AppMetrica] Screen: Game"));
		Load("Menu");
		// Loading other scenes keeps the same hub, and its session starts only once.
		Assert.Same(common, FRSingleton<Common>.Instance);
		Assert.True(Logged("[AppMetrica] Screen: Menu"));
		Assert.Equal(1, Count("[Analytics] StartSession"));
	}
}
