/*
 * Adapts the Appodeal skippable video ad to AdCommercialHandler. Init confirms the ad type,
 * registers this object for callbacks and initialises the SDK, and every SDK callback is relayed
 * to the listener. canShow always allows a show.
 */
using UnityEngine;

namespace SylaVio {
	public class AppodealSkipCommercialHandler : AdCommercialHandler, AppodealAds.Unity.Common.ISkippableVideoAdListener {

		AdCommercialListener listener;
		string appKey;

		/// <summary>
		/// Passed as the ad type to every Appodeal call here.
		/// </summary>
		private const int videoType = 2;

		public AppodealSkipCommercialHandler(string appKey, AdCommercialListener listener)
		{
			if (listener == null)
				throw new UnityException("Appodeal listener is null");
			this.listener = listener;
			this.appKey = appKey;
		}

		public void Init()
		{
			AppodealAds.Unity.Api.Appodeal.confirm (videoType);
			AppodealAds.Unity.Api.Appodeal.setSkippableVideoCallbacks(this);
			AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck ();
			AppodealAds.Unity.Api.Appodeal.initialize(appKey, videoType);
		}

		public bool isLoaded()
		{
			return AppodealAds.Unity.Api.Appodeal.isLoaded(videoType);
		}

		public void Show()
		{
			if (!isLoaded ()) {
				// With no ad ready, the listener still gets Finished, so a caller waiting for the
				// ad's end carries on.
				listener.OnAdCommercialFinished ();
				return;
			}
			AppodealAds.Unity.Api.Appodeal.show(videoType);
		}

		public void onSkippableVideoLoaded () {
			listener.OnAdCommercialLoaded ();
		}
		public void onSkippableVideoFailedToLoad () {
			listener.OnAdCommercialFailedToLoad ();
		}
		public void onSkippableVideoShown () {
			listener.OnAdCommercialShown ();
		}
		public void onSkippableVideoFinished () {
			listener.OnAdCommercialFinished ();
		}
		public void onSkippableVideoClosed () {
			listener.OnAdCommercialClosed ();
		}

		public bool canShow(){ return true; }
	}
}
