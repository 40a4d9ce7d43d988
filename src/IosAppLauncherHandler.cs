/*
 * Sends every launch to the App Store page for the item's appId: CanOpenApp returns false, and
 * OpenApp opens the same URL.
 */
using UnityEngine;

internal class IosAppLauncherHandler : AppLauncherHandler {

	public bool CanOpenApp(AppLacuncherItem item)
	{
		return false;
	}

	public void OpenApp(AppLacuncherItem item)
	{
		Application.OpenURL("itms-apps://itunes.apple.com/app/id" + item.appId);
	}

	public void OpenStore(AppLacuncherItem item)
	{
		Application.OpenURL("itms-apps://itunes.apple.com/app/id" + item.appId);
	}
}
