/*
 * Serves an item list from JSON and PNG files in a temp directory through file URLs, loads the
 * menu and checks the table cells built from it, the no-internet view, app launching and both
 * share actions, through logged lines and scene objects.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BigGustave;
using DraroTro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShareTests : PlayerTest {
	/// <summary>
	/// Shared by every test; ServeItems rewrites its files each time.
	/// </summary>
	string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "share-tests")).FullName;

	/// <summary>
	/// One item's JSON; the icon is a file URL into dir and appid is always "1".
	/// </summary>
	string Item(string title, int type, int sort, string bundle, string attr, string icon = "icon.png") {
		return "{\"title\":\"" + title + "\",\"subtitle\":\"sub " + title + "\",\"iconImage\":\"" + FileURL(Path.Combine(dir, icon))
			+ "\",\"type\":" + type + ",\"sort\":" + sort + ",\"bundle\":\"" + bundle + "\",\"appid\":\"1\",\"attr\":\"" + attr + "\"}";
	}

	// Five items of types 1 and 2, one of them this game's own.
	void ServeItems() {
		File.WriteAllBytes(Path.Combine(dir, "icon.png"), new Texture2D(3, 2).EncodeToPNG());
		File.WriteAllText(Path.Combine(dir, "items.json"), "{\"items\":[" + string.Join(",",
			Item("A", 1, 1, "com.a", ""), Item("B", 1, 5, "com.b", "new"), Item("C", 1, 3, "com.c", "soon"),
			Item("Own", 2, 9, Scenes.bundleId, ""), Item("D", 2, 2, "com.d", "")) + "]}");
		Scenes.itemsURL = FileURL(Path.Combine(dir, "items.json"));
	}

	/// <summary>
	/// Cells across every table under the container.
	/// </summary>
	static SharedMenuTableCell[] Cells() { return GameObject.Find("items/container").GetComponentsInChildren<SharedMenuTableCell>(); }

	[Fact]
	public void ItemsListBuildsOneSortedTablePerType() {
		ServeItems();
		Load("Menu");
		// Waits until texts have arrived, not just the cells.
		Until(() => Cells().Length == 4 && Cells().All(c => c.title.text != ""));
		Transform container = GameObject.Find("items/container").transform;
		Assert.Equal(2, container.childCount);
		// Type 1 sorts by descending sort value, B 5, C 3, A 1, then type 2 gives D; the item with
		// this game's bundle is left out, leaving four cells in two tables.
		Assert.Equal(new[] { "B", "C", "A", "D" }, Cells().Select(c => c.title.text));
		Assert.Equal("sub B", Cells()[0].subTitle.text);
		Assert.All(Cells(), c => Assert.Equal(3, c.icon.texture.width));
		Assert.All(Cells(), c => Assert.Equal(2, c.icon.texture.height));
		// "new" shows newLabel; "soon" shows soonLabel and makes the cell non-interactable.
		Assert.True(Cells()[0].newLabel.activeSelf);
		Assert.True(Cells()[1].soonLabel.activeSelf);
		Assert.False(Cells()[1].GetComponent<Button>().interactable);
		Assert.False(Cells()[2].newLabel.activeSelf || Cells()[2].soonLabel.activeSelf);
	}

	bool NoInternetShown() { return GameObject.Find("items/container/noInternet(Clone)") != null; }

	[Fact]
	public void NoInternetViewOnFailureOrAfterFiveSeconds() {
		// A missing file and a refused port both show the view quickly.
		foreach (string url in new[] { FileURL(Path.Combine(dir, "missing.json")), "http://127.0.0.1:1/" }) {
			Scenes.itemsURL = url;
			Load("Menu");
			Until(NoInternetShown, 3);
		}

		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		Scenes.itemsURL = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
		Load("Menu");
		// A listener that never answers shows nothing at 4.5 seconds but shows the view within two
		// more.
		Player.Run(4.5f);
		Assert.False(NoInternetShown());
		Until(NoInternetShown, 2);
		silent.Stop();

		// An empty URL adds nothing to the container.
		Scenes.itemsURL = "";
		Load("Menu");
		Player.Run(0.3f);
		Assert.Equal(0, GameObject.Find("items/container").transform.childCount);
	}

	[Fact]
	public void TappingACellLaunchesAnInstalledAppOrOpensItsStorePage() {
		ServeItems();
		Android.installed.Add("com.b");
		Load("Menu");
		Until(() => Cells().Length == 4 && Cells().All(c => c.title.text != ""));
		// B is marked installed, so it launches; A is not, so its store page opens.
		Cells()[0].GetComponent<Button>().onClick.Invoke();
		Assert.True(Logged("[Android] startActivity action=android.intent.action.MAIN package=com.b"));
		Cells()[2].GetComponent<Button>().onClick.Invoke();
		Assert.True(Logged("[OpenURL] market://details?id=com.a"));

		// The iOS handler opens the store page by app ID.
		new AppLauncher(new IosAppLauncherHandler()).OpenApp(new AppLacuncherItem { bundleId = "com.a", appId = "42" });
		Assert.True(Logged("[OpenURL] itms-apps://itunes.apple.com/app/id42"));
	}

	[Fact]
	public void ShareButtonSendsTheMessageWithTheStoreURL() {
		Load("Menu");
		Tap("items/shareButton");
		Player.Frame();
		Assert.Contains(log, l => l.StartsWith("[Android] startActivity action=android.intent.action.SEND type=text/plain extras={android.intent.extra.TEXT=")
			&& l.EndsWith("\nhttps://play.google.com/store/apps/details?id=" + Scenes.bundleId + "}"));
	}

	[Fact]
	public void ShareTextWithImageWritesThePNGAndSendsIt() {
		Load("Menu");
		Get<GeneralSharing>("items").OnShareTextWithImage(new Texture2D(4, 3), "look");
		// The PNG is named by today's date and read back to check its 4 by 3 size.
		string path = Application.persistentDataPath + "/screenShot-" + DateTime.Now.ToString("dd-MM-yy") + ".png";
		Png png = Png.Open(File.ReadAllBytes(path));
		Assert.Equal((4, 3), (png.Width, png.Height));
		Player.Frame();
		Assert.True(Logged("[Android] startActivity action=android.intent.action.SEND type=image/* extras={android.intent.extra.TEXT=look, android.intent.extra.STREAM=file://" + path + "}"));
	}
}
