/*
 * Builds a menu of other apps from a JSON list fetched at sharedItemsURL, and wires a share
 * button. Awake creates the AppLauncher that Start later passes, through LoadItems, to every
 * spawned table, so Awake must run first. LoadItems drops the entry whose bundle matches bundleId,
 * groups the rest by their integer type, and instantiates one TableItemsGO under the "container"
 * child for each group. Each ShareMenuItemsTable sorts its group by descending sort value and
 * spawns one cell per item. A cell click passes an AppLacuncherItem back to its table, which calls
 * AppLauncher.OpenApp; a failed or timed-out request spawns noInternetGO instead.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;
using DraroTro;
using UniRx;


internal class MenuItemsPresenter : MonoBehaviour
{
	public string					sharedItemsURL;
	public string					secureSharedItemsURL;
	public GameObject				TableItemsGO;
	public string					bundleId;
	public string					iosAppId;
	public GameObject				noInternetGO;
	private Transform				iconsContainer;
	private DraroTro.AppLauncher	appLauncher;
	private GeneralSharing			sharing;

	void Awake ()
	{
		this.sharing = GetComponent<GeneralSharing>();
		AppLauncherHandler handler = new AndroidAppLauncherHandler();
		this.appLauncher = new AppLauncher(handler);
	}

	void Start ()
	{
		Button shareButton = this.transform.Find("shareButton").GetComponent<Button>();
		shareButton.onClick.AddListener(this.ShareHandler);
		this.iconsContainer = this.transform.Find("container");
		this.LoadItems();
	}

	/// <summary>
	/// An empty URL returns before any request is made. Otherwise the response is handled on the
	/// main thread, because the handler instantiates GameObjects, and the request fails if no reply
	/// arrives within 5 seconds.
	/// </summary>
	private void LoadItems()
	{
		string url = this.sharedItemsURL;
		if (url.Length == 0) {
			return;
		}
		ObservableWWW.Get(url)
			.ObserveOnMainThread()
			.Timeout(new TimeSpan(0, 0, 5))
			.Subscribe(
				json =>
				{
					JSONResultData result = JSONResultData.CreateFromJSON(json);
					// A null parse result shows nothing at all, neither tables nor noInternetGO.
					if (result != null) {
						Dictionary<int, List<SharedMenuItem>> itemsByType = new Dictionary<int, List<SharedMenuItem>>();
						for (int i = 0; i < result.items.Length; i++) {
							JSONMenuItem jsonItem = result.items[i];
							// An entry whose bundle equals bundleId is left out of every group.
							if (jsonItem.bundle.Equals(this.bundleId)) {
								continue;
							}
							SharedMenuItem item = new SharedMenuItem();
							item.SetTitle(jsonItem.title).SetSubTitle(jsonItem.subtitle).SetIconImage(jsonItem.iconImage);
							item.SetItemType(jsonItem.type).SetSort(jsonItem.sort);
							item.SetBundleId(jsonItem.bundle).SetAttr(jsonItem.attr).SetAppId(jsonItem.appid);
							// Items of the same type share one list; for example, types 2, 1, 2
							// give two lists: type 2 with two items and type 1 with one item.
							if (!itemsByType.ContainsKey(jsonItem.type)) {
								itemsByType.Add(jsonItem.type, new List<SharedMenuItem>());
							}
							List<SharedMenuItem> typeItems = itemsByType[jsonItem.type];
							typeItems.Add(item);
						}
						// One table is created per distinct type, in dictionary enumeration order,
						// with no explicit ordering by type.
						foreach (KeyValuePair<int, List<SharedMenuItem>> pair in itemsByType) {
							GameObject tableGO = GameObject.Instantiate(this.TableItemsGO, this.iconsContainer);
							ShareMenuItemsTable table = tableGO.GetComponent<ShareMenuItemsTable>();
							if (table != null) {
								// Init runs right after Instantiate and so before the table's
								// Start, which needs items to be set.
								table.Init(pair.Value, this.appLauncher);
							}
						}
					}
				},
				ex =>
				{
					GameObject.Instantiate(this.noInternetGO, this.iconsContainer);
				});
	}

	/// <summary>
	/// Shares a fixed message followed, on a new line, by a store page link built from bundleId.
	/// </summary>
	private void ShareHandler()
	{
		string storeURL = "https://play.google.com/store/apps/details?id=" + this.bundleId;
		this.sharing.ShareMessage("Я установил себе игру 'Бородач 2'. Прошу меня понять и простить!\n" + storeURL);
	}
}

[Serializable]
public class JSONResultData
{
	/// <summary>
	/// JsonUtility fills fields by name, so the top-level JSON object needs an items array of
	/// objects shaped like JSONMenuItem.
	/// </summary>
	public JSONMenuItem[]	items;

	public static JSONResultData CreateFromJSON(string jsonString)
	{
		return JsonUtility.FromJson<JSONResultData>(jsonString);
	}
}

[Serializable]
public class JSONMenuItem
{
	public string			title;
	public string			subtitle;
	public string			description;
	public string			iconImage;
	public int				type;
	public int				sort;
	public string			bundle;
	public string			appid;
	public string			attr;
}

public class SharedMenuItem
{
	private string	title;
	private string 	subTitle;
	private string	iconImage;
	private int		type;
	private int		sort;
	private string	bundle;
	private string	appid;
	private string	attr;
	private bool	isNew;
	private bool	isSoon;

	public SharedMenuItem()
	{
		this.title = string.Empty;
		this.subTitle = string.Empty;
		this.iconImage = string.Empty;
		this.type = 0;
		this.sort = 0;
		this.bundle = string.Empty;
		this.attr = string.Empty;
	}

	public SharedMenuItem SetTitle(string title)
	{
		this.title = title;
		return this;
	}

	public string GetTitle()
	{
		return this.title;
	}

	public SharedMenuItem SetSubTitle(string subTitle)
	{
		this.subTitle = subTitle;
		return this;
	}

	public string GetSubTitle()
	{
		return this.subTitle;
	}

	public SharedMenuItem SetIconImage(string imageURL)
	{
		this.iconImage = imageURL;
		return this;
	}

	public string GetIconImage()
	{
		return this.iconImage;
	}

	public SharedMenuItem SetItemType(int type)
	{
		this.type = type;
		return this;
	}

	public int GetItemType()
	{
		return this.type;
	}

	public SharedMenuItem SetSort(int sort)
	{
		this.sort = sort;
		return this;
	}

	public int GetSort()
	{
		return this.sort;
	}

	public SharedMenuItem SetBundleId(string bundle)
	{
		this.bundle = bundle;
		return this;
	}

	public string GetBundle()
	{
		return this.bundle;
	}

	public SharedMenuItem SetAppId(string appid)
	{
		this.appid = appid;
		return this;
	}

	public string GetAppID()
	{
		return this.appid;
	}

	/// <summary>
	/// The flags come from substring tests, so an attr such as "new,soon" sets both, and any attr
	/// containing "new", such as "renewed", sets isNew; a null attr throws.
	/// </summary>
	public SharedMenuItem SetAttr(string attr)
	{
		this.attr = attr;
		this.isNew = attr.Contains("new");
		this.isSoon = attr.Contains("soon");
		return this;
	}

	public bool IsHasNewAttr()
	{
		return this.isNew;
	}

	public bool IsHasSoonAttr()
	{
		return this.isSoon;
	}
}

internal class ShareMenuItemsTable : MonoBehaviour 
{
	public Transform 						container;
	public GameObject 						itemGO;

	public List<SharedMenuItem> 			items { get; private set; } 
	private DraroTro.AppLauncher			appLauncher;

	/// <summary>
	/// Sorts the given list in place, in descending order, so sort values 1, 5, 3 become 5, 3, 1;
	/// the list is the caller's own, so the caller sees the new order too.
	/// </summary>
	public void Init(List<SharedMenuItem> items, AppLauncher appLauncher)
	{
		this.items = items;
		this.items.Sort((SharedMenuItem x, SharedMenuItem y) => 
		{
			return y.GetSort().CompareTo(x.GetSort());
		});
		this.appLauncher = appLauncher;
	}

	void Awake () 
	{
	}

	void Start ()
	{
		// Each cell gets its model before its own Start runs, which needs the model to load the
		// icon, and every cell's click is routed to OnAppLacuncherItemClick.
		foreach (SharedMenuItem model in this.items) {
			GameObject cell = GameObject.Instantiate(this.itemGO, this.container);
			SharedMenuTableCell cellManager = cell.GetComponent<SharedMenuTableCell>();
			cellManager.model = model;
			cellManager.onClick.AddListener(new UnityAction<AppLacuncherItem>(this.OnAppLacuncherItemClick));
		}
	}

	private void OnAppLacuncherItemClick(AppLacuncherItem item)
	{
		this.appLauncher.OpenApp(item);
	}
}

public struct AppLacuncherItem
{
	public string bundleId;
	public string appId;
}

public interface AppLauncherHandler 
{
	void OpenApp(AppLacuncherItem item);
	void OpenStore(AppLacuncherItem item);
	bool CanOpenApp(AppLacuncherItem item);
}
