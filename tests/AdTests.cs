/*
 * Drives the ad and analytics layer through loaded scenes and checks the order and count of logged
 * "[AppMetrica]", "[Analytics]" and "[Appodeal]" lines. The class is also an AdCommercialListener
 * that appends each callback's name to heard, so handlers built with this as their listener can be
 * checked for their exact callback sequence. Appodeal.noFill is set before loading when a test
 * needs no ad to be available.
 */
using System;
using System.Collections.Generic;
using AC;
using AppodealAds.Unity.Api;
using SylaVio;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdTests : PlayerTest, AdCommercialListener {
	List<string> heard = new List<string>();
	void AdCommercialListener.OnAdCommercialLoaded() { heard.Add("Loaded"); }
	void AdCommercialListener.OnAdCommercialFailedToLoad() { heard.Add("FailedToLoad"); }
	void AdCommercialListener.OnAdCommercialShown() { heard.Add("Shown"); }
	void AdCommercialListener.OnAdCommercialClosed() { heard.Add("Closed"); }
	void AdCommercialListener.OnAdCommercialFinished() { heard.Add("Finished"); }

	static ActionList Actions { get { return Get<ActionList>("actions"); } }
	/// <summary>
	/// Expected AppMetrica line for an ad event; Event("Show") gives "[AppMetrica] Show
	/// {Category=Ad, Desctiption=, Value=0}".
	/// </summary>
	static string Event(string action, long value = 0) { return "[AppMetrica] " + action + " {Category=Ad, Desctiption=, Value=" + value + "}"; }

	[Fact]
	public void ShowAdActionWaitsShowsEndsWhenTheAdFinishesAndRunsAgain() {
		LoadGame();
		ActionAppodeal action = (ActionAppodeal)Actions.actions[2];
		Actions.Interact();
		Until(() => Logged(Event("Closed")));
		// Order is checked by first index: Show is logged before the ad appears, then Shown,
		// Finished and Closed follow.
		Assert.True(log.IndexOf(Event("Show")) < log.IndexOf("[Appodeal] ad shown: non-skippable video"));
		Assert.True(log.IndexOf(Event("Shown")) < log.IndexOf(Event("Finished")));
		Assert.True(log.IndexOf(Event("Finished")) < log.IndexOf(Event("Closed")));
		// Once the action has stopped, a second Interact must show a second ad.
		Assert.False(action.isRunning);
		Actions.Interact();
		Until(() => Count("[Appodeal] ad shown: non-skippable video") == 2);
	}

	[Fact]
	public void ShowAdActionGivesUpWithoutFillAndSkipsWhenThrottled() {
		Appodeal.noFill = true;
		LoadGame();
		ActionAppodeal action = new ActionAppodeal();
		// With no fill the first Run waits 0.5, sixteen more return 1, the next returns 0 to end,
		// and the following call restarts at 0.5.
		Assert.Equal(0.5f, action.Run());
		for (int i = 0; i < 16; i++) Assert.Equal(1f, action.Run());
		Assert.Equal(0f, action.Run());
		Assert.Equal(0.5f, action.Run());
		Assert.False(Logged("[Appodeal] ad shown: non-skippable video"));

		Common common = Common.Instance;
		// Made the hub's listener so a failed-load callback reaches it and stops it after one
		// frame.
		common.SetCommercialListener(action);
		common.OnAdCommercialFailedToLoad();
		action.isRunning = true;
		Player.Frame();
		Assert.False(action.isRunning);

		Appodeal.noFill = false;
		AdCommercialImpl ads = (AdCommercialImpl)common.GetAdCommercial();
		// A handler with a 30 second interval replaces "default"; showing it once starts that
		// interval, so the skipping action finds no ad.
		AdCommercialHandler throttled = new AppodealNonSkipCommercialHandler("key", common, 30f);
		ads.RemoveHandler("default", null);
		ads.AddHandler("default", throttled);
		throttled.Init();
		throttled.Show();
		ActionAppodeal skipping = new ActionAppodeal { useValue = BoolValue.True };
		skipping.Run();
		// With useValue set it ends at 0 instead of waiting; the single ad counted is the
		// handler's own.
		Assert.Equal(0f, skipping.Run());
		Assert.Equal(0.5f, skipping.Run());
		Assert.Equal(1, Count("[Appodeal] ad shown: non-skippable video"));
	}

	[Fact]
	public void LoadedCheckFollowsTheHubsAd() {
		LoadGame();
		Assert.True(new ActionAppodealLoaded().CheckCondition());
		Restart();
		Appodeal.noFill = true;
		LoadGame();
		Assert.False(new ActionAppodealLoaded().CheckCondition());

		Restart();
		// One frame after loading Menu the hub has no ad commercial yet; the check returns false
		// and logs a line.
		SceneManager.LoadScene("Menu");
		Player.Frame();
		Assert.Null(Common.Instance.GetAdCommercial());
		Assert.False(new ActionAppodealLoaded().CheckCondition());
		Assert.Contains(log, l => l.StartsWith("ActionAppodealLoaded: "));
	}

	[Fact]
	public void AdHandlersThrottleAndPassCallbacksAsWritten() {
		AppodealNonSkipCommercialHandler slow = new AppodealNonSkipCommercialHandler("key", this, 1f);
		slow.Init();
		// The one second interval blocks canShow after Show until 1.05 seconds have run.
		Assert.True(slow.canShow());
		slow.Show();
		Assert.False(slow.canShow());
		Player.Run(1.05f);
		Assert.True(slow.canShow());
		// Never initialised, so its part of heard starts at Shown.
		AppodealNonSkipCommercialHandler free = new AppodealNonSkipCommercialHandler("key", this, 0.9f);
		free.Show();
		Assert.True(free.canShow());
		// Init gives Loaded; each Show gives Shown, Finished, Closed and then Loaded again.
		Assert.Equal(new[] { "Loaded", "Shown", "Finished", "Closed", "Loaded", "Shown", "Finished", "Closed", "Loaded" }, heard);

		heard.Clear();
		AppodealSkipCommercialHandler skip = new AppodealSkipCommercialHandler("key", this);
		skip.Init();
		skip.Show();
		Assert.Equal(new[] { "Loaded", "Shown", "Finished", "Closed", "Loaded" }, heard);
		heard.Clear();
		new EditorCommercialHandler(this).Show();
		Assert.Equal(new[] { "Closed" }, heard);

		AdCommercialImpl ads = new AdCommercialImpl();
		ads.AddHandler("default", skip);
		Assert.Throws<Exception>(() => ads.AddHandler("default", skip));
		Assert.Throws<Exception>(() => ads.Show("other"));
		Assert.Throws<Exception>(() => ads.isLoaded("other"));
	}

	[Fact]
	public void AnalyticsReachBothHandlersAndBracketSessions() {
		Load("Menu");
		Assert.True(Logged("[Analytics] StartSession"));
		GameAnalytics analytics = Common.Instance.GetGameAnalytics();
		analytics.LogEvent("Shop", "Buy", "hat", 3);
		analytics.LogScreen("Shop");
		Assert.True(Logged("[Analytics] Buy {Category=Shop, Desctiption=hat, Value=3}"));
		Assert.True(Logged("[AppMetrica] Buy {Category=Shop, Desctiption=hat, Value=3}"));
		Assert.True(Logged("[Analytics] Screen: Shop"));
		Assert.True(Logged("[AppMetrica] Screen: Shop"));
		// Pausing stops the session and unpausing starts a new one; quitting stops it again.
		GameObject.Find("common").SendMessage("OnApplicationPause", true);
		Assert.Equal(1, Count("[Analytics] StopSession"));
		GameObject.Find("common").SendMessage("OnApplicationPause", false);
		Assert.Equal(2, Count("[Analytics] StartSession"));
		Application.Quit();
		Assert.Equal(2, Count("[Analytics] StopSession"));
	}

	/// <summary>
	/// Attaches a standalone action to the Game list and requires Run to finish at once.
	/// </summary>
	void Run(AC.Action action, params ActionParameter[] parameters) {
		action.AssignParentList(Actions);
		action.AssignValues(new List<ActionParameter>(parameters));
		Assert.Equal(0f, action.Run());
	}

	[Fact]
	public void AnalyticEventActionSendsAVariablesValueOrThePlainEvent() {
		LoadGame();
		Actions.Interact();
		string coins = "[AppMetrica] Coins {Category=Game, Desctiption=, Value=";
		Assert.True(Logged(coins + "42}"));

		ActionAnalyticSendEvent action = new ActionAnalyticSendEvent { categoryName = "Game", eventName = "Coins", variableID = 1, useValue = BoolValue.True, location = VariableLocation.Local };
		Run(action);
		Assert.True(Logged(coins + "7}"));
		// isAssetFile makes it read the variable that gave 42 when the list ran.
		action.isAssetFile = true;
		Run(action);
		Assert.Equal(2, Count(coins + "42}"));
		action.useValue = BoolValue.False;
		Run(action);
		Assert.True(Logged(coins + "0}"));

		GlobalVariables.vars.Add(new GVar { id = 2, val = 9 });
		// Parameter 3 supplies variable ID 2 and parameter 4 enables useValue, so global variable
		// 2 sends 9.
		ActionAnalyticSendEvent overridden = new ActionAnalyticSendEvent { categoryName = "Game", eventName = "Coins", variableID = 1, parameterID = 3, useParametrID = 4 };
		Run(overridden, new ActionParameter { ID = 3, intValue = 2 }, new ActionParameter { ID = 4, intValue = (int)BoolValue.True });
		Assert.True(Logged(coins + "9}"));
	}
}
