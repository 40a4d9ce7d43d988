using System;
using System.Linq;
using AC;
using AndroidTools;
using DraroTro;
using SylaVio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built in code from the real components and the prefabs they expect. Prefabs
/// are kept under the inactive "prefabs" root, so only their clones wake.
/// </summary>
internal static class Scenes {
	/// <summary>
	/// Passed to MenuItemsPresenter as the game's own package id.
	/// </summary>
	public const string bundleId = "com.example.game";
	/// <summary>
	/// Menu copies itemsURL into the presenter and Game copies timeURL into the time view, each
	/// time that scene is built.
	/// </summary>
	public static string itemsURL = "";
	public static string timeURL = "";

	public static void Register() {
		Player.AddScene("Menu", Menu);
		Player.AddScene("Game", Game);
	}

	/// <summary>
	/// The components are added by the GameObject constructor, before the object is given its
	/// parent. A null parent makes a scene root.
	/// </summary>
	static GameObject Node(string name, Transform parent, params Type[] types) {
		GameObject go = new GameObject(name, types);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// An object made hidden stays inactive even when its parent is active, as with exit under
	/// common or the cell's labels, until code activates it.
	/// </summary>
	static GameObject Hidden(string name, Transform parent, params Type[] types) {
		GameObject go = Node(name, parent, types);
		go.SetActive(false);
		return go;
	}

	static void Menu() {
		// The templates under this root are only handed out as references (commonGO, main, cell
		// and the others); nothing is instantiated here.
		Transform prefabs = Hidden("prefabs", null).transform;

		// Both analytics handlers sit on the common template and are put into Common's fields
		// directly.
		GameObject commonGO = Node("common", prefabs, typeof(Common), typeof(UnityGameAnalyticHandler), typeof(AppMetricaHandler), typeof(BackButton));
		Common common = commonGO.GetComponent<Common>();
		common.unityAnalyticHandler = commonGO.GetComponent<UnityGameAnalyticHandler>();
		common.appMetricaHandler = commonGO.GetComponent<AppMetricaHandler>();
		// The exit dialog starts hidden; the back button's ShowExitCanvas is the listener wired to
		// open it.
		common.exitGO = Hidden("exit", commonGO.transform);
		Node("yes", common.exitGO.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(common.ExitGame);
		Node("no", common.exitGO.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(common.HideExitCanvas);
		commonGO.GetComponent<BackButton>().onClick.AddListener(common.ShowExitCanvas);

		GameObject main = Node("main", prefabs);
		// gamePlayButton and the three continue buttons get a Button and a name but no listener
		// here.
		Node("gamePlayButton", main.transform, typeof(Button));
		GameObject continueGO = Node("continue", prefabs);
		foreach (string button in new[] { "continueButton", "newGameButton", "cancelButton" }) Node(button, continueGO.transform, typeof(Button));
		GameObject loading = Node("loading", prefabs, typeof(Text));
		loading.GetComponent<Text>().text = "Loading...";

		// The cell template fills every field SharedMenuTableCell exposes here; newLabel and
		// soonLabel start hidden.
		GameObject cell = Node("cell", prefabs, typeof(SharedMenuTableCell), typeof(Button));
		SharedMenuTableCell cellView = cell.GetComponent<SharedMenuTableCell>();
		cellView.loading = Node("loading", cell.transform);
		cellView.title = Node("title", cell.transform, typeof(Text)).GetComponent<Text>();
		cellView.subTitle = Node("subTitle", cell.transform, typeof(Text)).GetComponent<Text>();
		cellView.icon = Node("icon", cell.transform, typeof(RawImage)).GetComponent<RawImage>();
		cellView.newLabel = Hidden("newLabel", cell.transform);
		cellView.soonLabel = Hidden("soonLabel", cell.transform);
		// The table gets the cells child as its container and the cell template as its item.
		GameObject table = Node("table", prefabs, typeof(ShareMenuItemsTable));
		table.GetComponent<ShareMenuItemsTable>().container = Node("cells", table.transform).transform;
		table.GetComponent<ShareMenuItemsTable>().itemGO = cell;

		// The controller is a scene root outside prefabs, so it is active while its templates are
		// not.
		ShareMenuController menu = Node("menu", null, typeof(ShareMenuController)).GetComponent<ShareMenuController>();
		menu.commonGO = commonGO;
		menu.mainGO = main;
		menu.continueGO = continueGO;
		menu.loadingGO = loading;
		// Must match the name given to AddScene in Register, or the Game scene cannot be found.
		menu.gameSceneName = "Game";

		// GeneralSharing shares this object with the presenter; shareButton and container are
		// plain children that no field here points to.
		GameObject items = Node("items", null, typeof(MenuItemsPresenter), typeof(GeneralSharing));
		Node("shareButton", items.transform, typeof(Button));
		Node("container", items.transform);
		MenuItemsPresenter presenter = items.GetComponent<MenuItemsPresenter>();
		presenter.sharedItemsURL = itemsURL;
		presenter.bundleId = bundleId;
		presenter.iosAppId = "1000000001";
		presenter.TableItemsGO = table;
		// The no-internet message is another template under prefabs, so it starts inactive.
		presenter.noInternetGO = Node("noInternet", prefabs, typeof(Text));
		presenter.noInternetGO.GetComponent<Text>().text = "No internet connection";
	}

	/// <summary>
	/// These clips are made with new and carry only a name, which is what Show prints for them.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static void Game() {
		// GlobalVariables is static and outlives scenes. Without the Clear, loading Game twice
		// would leave two variables with id 1, and GetVariable would keep finding the older one.
		GlobalVariables.vars.Clear();
		// Global 42 differs from the local value 7 set on actions below, so the two variable
		// locations can be told apart.
		GlobalVariables.vars.Add(new GVar { id = 1, val = 42 });

		GameObject player = Node("player", null, typeof(AudioSource), typeof(AnimationEvents), typeof(ObjectScaler));
		AnimationEvents events = player.GetComponent<AnimationEvents>();
		events.mainAudioSource = player.GetComponent<AudioSource>();
		events.step1 = Clip("step1");
		events.step2 = Clip("step2");
		events.birds = Clip("birds");
		// 21 clips, named sound0 to sound20.
		events.Sounds = Enumerable.Range(0, 21).Select(i => Clip("sound" + i)).ToArray();
		events.furajka_v_rykah = Node("furajka_v_rykah", player.transform, typeof(Renderer)).GetComponent<Renderer>();
		events.furajka_na_golove = Node("furajka_na_golove", player.transform, typeof(Renderer)).GetComponent<Renderer>();
		// The on-head renderer starts disabled while the in-hand one stays enabled.
		events.furajka_na_golove.enabled = false;
		events.spraypaint_particle = Node("spray", player.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		events.stars_particle_container = Node("stars", player.transform);
		Node("star1", events.stars_particle_container.transform, typeof(ParticleSystem));
		Node("star2", events.stars_particle_container.transform, typeof(ParticleSystem));
		// star3 is inactive while star1 and star2 are active, so the container holds children in
		// both states.
		Hidden("star3", events.stars_particle_container.transform, typeof(ParticleSystem));
		GameObject effects = Node("effects", player.transform, typeof(BaseAnimationEvent), typeof(ParticleAnimationEvent));
		BaseAnimationEvent sounds = effects.GetComponent<BaseAnimationEvent>();
		sounds.mainAudioSource = events.mainAudioSource;
		// A single sound entry: jump at half volume, played through the player's own AudioSource.
		sounds.audioClips = new[] { new AnimationAudioStruct { name = "jump", clip = Clip("jump"), volume = 0.5f } };
		// The spray entry reuses the same ParticleSystem object as events.spraypaint_particle.
		effects.GetComponent<ParticleAnimationEvent>().particles = new[] { new AnimationParticleStruct { name = "spray", particleSystem = events.spraypaint_particle } };
		ObjectScaler scaler = player.GetComponent<ObjectScaler>();
		// The scaler gets a position range from 0 to 10 and a starting scale of 0.5 on every axis.
		scaler.startPos = 0;
		scaler.endPos = 10;
		scaler.startScale = new Vector3(0.5f, 0.5f, 0.5f);

		GameObject camera = Node("camera", null, typeof(Camera), typeof(CameraFollow), typeof(CameraSizeAdopter), typeof(MainCamera));
		// z = -10 places the camera back along the z axis, facing the objects at z = 0.
		camera.transform.position = new Vector3(0, 0, -10);
		camera.GetComponent<CameraFollow>().target = player.transform;
		// 6 for 3:2 screens and 5 for 16:10 screens.
		camera.GetComponent<CameraSizeAdopter>().sizeFor3to2 = 6;
		camera.GetComponent<CameraSizeAdopter>().sizeFor16to10 = 5;

		// The Animator object sits one level below an offset parent that has no components.
		Node("musorka", Node("musorka_parent_offset", null).transform, typeof(Animator));

		GameObject ui = Node("ui", null, typeof(FitUIToAspectRatio));
		ui.GetComponent<FitUIToAspectRatio>().mainPanel = Node("panel", ui.transform, typeof(RectTransform)).GetComponent<RectTransform>();

		// timeView is an active root; the holidayView it controls starts hidden.
		TimeBaseView timeView = Node("timeView", null, typeof(TimeBaseView)).GetComponent<TimeBaseView>();
		timeView.viewToOn = Hidden("holidayView", timeView.transform);
		timeView.timeServerURL = timeURL;
		// The active-from date is set only when a time server URL was given; with no URL, both
		// fields stay empty.
		timeView.activeFrom = timeURL.Length > 0 ? "01.12.2026" : "";

		GameObject exit = Node("exit", null, typeof(Button), typeof(Exit));
		// Exit.ExitApp is the exit button's only listener.
		exit.GetComponent<Button>().onClick.AddListener(exit.GetComponent<Exit>().ExitApp);

		// The action list and its local variables share one object.
		GameObject actions = Node("actions", null, typeof(ActionList), typeof(LocalVariables));
		actions.GetComponent<LocalVariables>().localVars.Add(new GVar { id = 1, val = 7 });
		// The analytics action names variable 1 in the Global location, which holds 42 here, not
		// the local 7. The two ad actions follow it in list order.
		actions.GetComponent<ActionList>().actions.AddRange(new AC.Action[] {
			new ActionAnalyticSendEvent { categoryName = "Game", eventName = "Coins", variableID = 1, useValue = BoolValue.True, location = VariableLocation.Global },
			new ActionAppodealLoaded(),
			new ActionAppodeal()
		});
	}
}
