/*
 * Loads scenes and checks their behaviours: the back key's exit dialog, animation events, camera
 * following and sizing, UI fitting to aspect, depth scaling, and a date-gated view fed by a local
 * time server. Several tests also wake a lone object lacking its references and check that it logs
 * or disables itself.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AC;
using UnityEngine;
using Xunit;

public class SceneTests : PlayerTest {
	static string timeURL;

	// A new object outside the scene build wakes when it is activated.
	static GameObject Woken(string name, params Type[] types) {
		GameObject go = new GameObject(name, types);
		go.SetActive(false);
		go.SetActive(true);
		return go;
	}

	[Fact]
	public void BackKeyShowsTheExitDialogWhoseButtonsQuitOrHide() {
		Load("Menu");
		// The exit dialog is a child of the hub, found even while inactive.
		GameObject exit = GameObject.Find("common").transform.Find("exit").gameObject;
		Input.Hold(KeyCode.Escape, 3);
		// A press right after loading leaves the dialog hidden; after 0.2 more seconds a second
		// three-frame press opens it and fires onClick once.
		Player.Run(0.1f);
		Assert.False(exit.activeSelf);
		Player.Run(0.2f);
		int clicks = 0;
		Get<AndroidTools.BackButton>("common").onClick.AddListener(() => clicks++);
		Input.Hold(KeyCode.Escape, 3);
		for (int i = 0; i < 3; i++) Player.Frame();
		Assert.True(exit.activeSelf);
		Assert.Equal(1, clicks);
		Tap("common/exit/no");
		Assert.False(exit.activeSelf);
		exit.SetActive(true);
		Tap("common/exit/yes");
		Assert.False(Application.isPlaying);
		Assert.True(Logged("[Analytics] StopSession"));

		Restart();
		// On a non-Android platform the back button is disabled.
		Application.platform = RuntimePlatform.LinuxPlayer;
		Load("Menu");
		Assert.False(Get<AndroidTools.BackButton>("common").enabled);

		Restart();
		LoadGame();
		Tap("exit");
		Assert.False(Application.isPlaying);
	}

	[Fact]
	public void AnimationEventsDriveSoundsHatsParticlesAndTheBin() {
		LoadGame();
		GameObject player = GameObject.Find("player");
		AnimationEvents events = player.GetComponent<AnimationEvents>();
		player.SendMessage("ShowFurajkaNaGolove");
		Assert.True(events.furajka_na_golove.enabled && !events.furajka_v_rykah.enabled);
		player.SendMessage("HideFurajkaNaGolove");
		Assert.True(!events.furajka_na_golove.enabled && events.furajka_v_rykah.enabled);
		// Each message sets the main audio source's clip and logs it; the last one also flips the
		// bin.
		foreach ((string message, string clip) in new[] { ("Footstep1", "step1"), ("Footstep2", "step2"), ("Birds", "birds"), ("PrigokVLuju", "sound2"), ("FlippedMusorka", "sound20") }) {
			player.SendMessage(message);
			Assert.Equal(clip, events.mainAudioSource.clip.name);
			Assert.True(Logged("[Audio] player plays " + clip));
		}
		Animator bin = Get<Animator>("musorka_parent_offset/musorka");
		Assert.True(bin.GetBool("musorka_flipping"));
		// An index picks the clip, played at the main camera's position.
		player.SendMessage("PlayAudioClip", 3);
		Assert.True(Logged("[Audio] plays sound3 at " + Camera.main.transform.position));
		player.SendMessage("PlaySprayparticleParitcle", 1);
		Assert.True(events.spraypaint_particle.isPlaying);
		player.SendMessage("PlaySprayparticleParitcle", 0);
		Assert.False(events.spraypaint_particle.isPlaying);
		player.SendMessage("PlayStarsParitcle");
		Transform stars = events.stars_particle_container.transform;
		Assert.True(stars.Find("star1").GetComponent<ParticleSystem>().isPlaying && stars.Find("star2").GetComponent<ParticleSystem>().isPlaying);
		Assert.False(stars.Find("star3").GetComponent<ParticleSystem>().isPlaying);

		GameObject effects = GameObject.Find("player/effects");
		effects.SendMessage("PlayAudioClip", "jump");
		// Unknown names are ignored, so exactly one "plays once" line is logged.
		effects.SendMessage("PlayAudioClip", "unknown");
		Assert.True(Logged("[Audio] player plays once jump at volume 0.5"));
		Assert.Single(log.FindAll(l => l.Contains("plays once")));
		effects.SendMessage("StartSimulateParticles", "spray");
		Assert.True(events.spraypaint_particle.isPlaying);
		effects.SendMessage("StopSimulateParticles", "spray");
		Assert.False(events.spraypaint_particle.isPlaying);

		GameObject late = new GameObject("late", typeof(AudioSource), typeof(AnimationEvents));
		late.GetComponent<AnimationEvents>().mainAudioSource = late.GetComponent<AudioSource>();
		late.GetComponent<AnimationEvents>().Sounds = events.Sounds;
		// The message reaches the object before it has woken; after it is activated and a frame
		// runs, the bin shows flipped_idle.
		late.SendMessage("FlippedMusorka");
		late.SetActive(false);
		late.SetActive(true);
		Player.Frame();
		Assert.True(bin.GetBool("flipped_idle"));
	}

	[Fact]
	public void CameraEasesToThePointAboveTheTargetAndNeedsOne() {
		LoadGame();
		GameObject.Find("player").transform.position = new Vector3(2, 1, 0);
		Transform camera = GameObject.Find("camera").transform;
		// The camera eases to 0.75 above the player at (2, 1), keeps its z of −10, and stays
		// there.
		Until(() => (camera.position - new Vector3(2, 1.75f, -10)).magnitude < 0.01f, 3);
		Player.Run(0.2f);
		Assert.True((camera.position - new Vector3(2, 1.75f, -10)).magnitude < 0.01f);

		GameObject follower = new GameObject("follower", typeof(Camera), typeof(CameraFollow));
		follower.GetComponent<CameraFollow>().target = GameObject.Find("player").transform;
		follower.GetComponent<CameraFollow>().offsetValue = new Vector2(1, 0);
		follower.SetActive(false);
		follower.SetActive(true);
		// With offsetValue (1, 0) the follower settles at x 1, not 2, keeps its own z of 0, and
		// gets a looser tolerance.
		Until(() => (follower.transform.position - new Vector3(1, 1.75f, 0)).magnitude < 0.11f, 3);

		// Without a target it logs an exception on its first frame.
		Woken("lost", typeof(Camera), typeof(CameraFollow));
		Player.Frame();
		Assert.True(Logged("UnityException: Camera follow doesn't have target!"));
	}

	[Fact]
	public void CameraSizeFollowsTheScreensAspect() {
		Screen.SetResolution(1620, 1080, true);
		LoadGame();
		// At 1620 by 1080 the orthographic size is 6; after Restart, at the default resolution, it
		// is 5.
		Assert.Equal(6, Get<Camera>("camera").orthographicSize);
		Restart();
		LoadGame();
		Assert.Equal(5, Get<Camera>("camera").orthographicSize);

		CameraSizeAdopter lost = Woken("lost", typeof(CameraSizeAdopter)).GetComponent<CameraSizeAdopter>();
		Player.Frame();
		// With no camera on its object the component disables itself.
		Assert.False(lost.enabled);
	}

	[Fact]
	public void UIPanelFitsTheForcedAspectAndRefitsWhenEnabled() {
		LoadGame();
		GameObject ui = GameObject.Find("ui");
		RectTransform panel = ui.GetComponent<FitUIToAspectRatio>().mainPanel;
		Assert.Equal(new Vector2(-480, 0), panel.sizeDelta);
		ui.SetActive(false);
		Screen.SetResolution(1024, 600, true);
		ui.SetActive(true);
		// At 1024 by 600 the panel loses 1024 − 800 = 224 units of width, refitted when the object
		// is enabled again.
		Assert.Equal(new Vector2(-(1024 - 800), 0), panel.sizeDelta);

		Woken("lost", typeof(FitUIToAspectRatio));
		Player.Frame();
		Assert.True(Logged("Assign Main Panel"));
	}

	[Fact]
	public void ScaleFollowsDepthClampedToTheRange() {
		LoadGame();
		Transform player = GameObject.Find("player").transform;
		// Depth 5 gives 0.75, while 20 and −3 clamp to 1 and 0.5.
		foreach ((float z, float scale) in new[] { (5f, 0.75f), (20f, 1f), (-3f, 0.5f) }) {
			player.position = new Vector3(0, 0, z);
			Player.Frame();
			Assert.Equal(new Vector3(scale, scale, scale), player.localScale);
		}
	}

	/// <summary>
	/// Starts the time server once per process on a port found by opening and closing a listener,
	/// giving it 200 ms to start; later calls reuse the cached URL.
	/// </summary>
	static string TimeServer() {
		if (timeURL == null) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
			probe.Stop();
			new Thread(() => global::TimeServer.Program.Main(new[] { port })) { IsBackground = true }.Start();
			Thread.Sleep(200);
			timeURL = "http://127.0.0.1:" + port + "/";
		}
		return timeURL;
	}

	/// <summary>
	/// Sets the view's fields before toggling its object so it wakes with them, and returns the
	/// hidden target it may turn on.
	/// </summary>
	GameObject View(string activeFrom, string url) {
		GameObject go = new GameObject("view", typeof(TimeBaseView));
		TimeBaseView view = go.GetComponent<TimeBaseView>();
		view.activeFrom = activeFrom;
		view.timeServerURL = url;
		view.viewToOn = new GameObject("viewToOn");
		view.viewToOn.SetActive(false);
		go.SetActive(false);
		go.SetActive(true);
		return view.viewToOn;
	}

	[Fact]
	public void DateGatedViewTurnsOnOnlyAfterItsDate() {
		Scenes.timeURL = TimeServer();
		LoadGame();
		Until(() => GameObject.Find("timeView/holidayView") != null, 3);

		GameObject future = View("01.01.2099", timeURL);
		View("", "http://127.0.0.1:1/");
		View("2020-01-01", timeURL);
		Until(() => log.Exists(l => l.StartsWith("FormatException")), 3);
		Player.Run(0.5f);
		Assert.False(future.activeSelf);
		// The future date stays off, and exactly one log line reports a FormatException or a
		// refusal.
		Assert.Single(log.FindAll(l => l.StartsWith("FormatException") || l.Contains("refused")));
	}
}
