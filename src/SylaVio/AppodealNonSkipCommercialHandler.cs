/*
 * Adapts the Appodeal non-skippable video ad to AdCommercialHandler. Init registers this object
 * for callbacks and initialises the SDK with the app key, and each SDK callback is relayed to the
 * listener. Show plays only a loaded ad, and canShow throttles repeat shows by real time since the
 * last Show.
 */
using UnityEngine;

namespace SylaVio {
	public class AppodealNonSkipCommercialHandler : AdCommercialHandler, AppodealAds.Unity.Common.INonSkippableVideoAdListener {

		AdCommercialListener listener;
		string appKey;
		float thresholdSec; // Хак для препятствия спаму показами, если showRewardedVideo что-то проигнорировал, то не должен его больше показывать.
		float lastStart;
		bool isTest;

		/// <summary>
		/// Passed as the ad type to every Appodeal call here.
		/// </summary>
		private const int videoType = 128;

		public AppodealNonSkipCommercialHandler(string appKey, AdCommercialListener listener, float thresholdSec, bool isTest = false)
		{
			this.thresholdSec = thresholdSec;
			if (listener == null)
				throw new UnityException("Appodeal listener is null");
			this.listener = listener;
			this.appKey = appKey;
			this.isTest = isTest;
		}

		public void Init()
		{
			AppodealAds.Unity.Api.Appodeal.setNonSkippableVideoCallbacks(this);
			AppodealAds.Unity.Api.Appodeal.disableLocationPermissionCheck ();
			AppodealAds.Unity.Api.Appodeal.setTesting (isTest);
			AppodealAds.Unity.Api.Appodeal.initialize(appKey, videoType);
		}

		public bool isLoaded()
		{
			bool loaded = AppodealAds.Unity.Api.Appodeal.isLoaded(videoType);
			Debug.Log ("isLoaded: " + loaded);
			return loaded;
		}

		public void Show()
		{
			if(!isLoaded())
				return;

			// Real time is unaffected by Time.timeScale, so the throttle counts wall-clock
			// seconds.
			lastStart = Time.realtimeSinceStartup;
			AppodealAds.Unity.Api.Appodeal.show(videoType);
		}

		public bool canShow()
		{
			// A threshold below 1 second turns throttling off; e.g. with 30 seconds and lastStart
			// 100, canShow is false at 120 and true again from 130.
			if (thresholdSec < 1)
				return true;

			if (lastStart > 0f)
			{
				float current = Time.realtimeSinceStartup;
				if (current < lastStart + thresholdSec)
				{
					return false;
				}
			}

			return true;
		}

		public void onNonSkippableVideoLoaded ()
		{
			listener.OnAdCommercialLoaded ();
		}

		public void onNonSkippableVideoFailedToLoad ()
		{
			listener.OnAdCommercialFailedToLoad ();
		}

		public void onNonSkippableVideoShown()
		{
			listener.OnAdCommercialShown ();
		}

		public void onNonSkippableVideoFinished ()
		{
			listener.OnAdCommercialFinished ();
		}

		public void onNonSkippableVideoClosed()
		{
			listener.OnAdCommercialClosed();
		}
	}
}
