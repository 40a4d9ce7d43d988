/*
 * Opens an installed Android app through the package manager's launch intent for the item's
 * bundleId, falling back to its Play Store page.
 */
using UnityEngine;

internal class AndroidAppLauncherHandler : AppLauncherHandler {

	public bool CanOpenApp(AppLacuncherItem item)
	{
		// Always true, so AppLauncher tries the launch before the store.
		return true;
	}
		
	public void OpenApp(AppLacuncherItem item)
	{
		string bundle = item.bundleId;
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject intent  = null;
		try {
			intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundle);
			currentActivity.Call("startActivity", intent);

			jc.Dispose();
			currentActivity.Dispose();
			pm.Dispose();
			intent.Dispose();
		} catch (System.Exception e) {

			// Any exception from the lookup or the launch sends the user to the store page
			// instead.
			Debug.Log (e.Message);
			OpenStore (item);
			jc.Dispose();
			currentActivity.Dispose();
			pm.Dispose();

		}
	}

	public void OpenStore(AppLacuncherItem item)
	{
		Application.OpenURL("market://details?id=" + item.bundleId);
	}
}
