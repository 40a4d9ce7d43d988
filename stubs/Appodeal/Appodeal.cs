// Stand-in for the Appodeal ads SDK: initialize loads an ad of each asked type and reports it to
// the registered callbacks; show reports shown, finished and closed, then loads the next one.
// Setting noFill makes every load fail.
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Common {
	public interface INonSkippableVideoAdListener {
		void onNonSkippableVideoLoaded();
		void onNonSkippableVideoFailedToLoad();
		void onNonSkippableVideoShown();
		void onNonSkippableVideoFinished();
		void onNonSkippableVideoClosed();
	}

	public interface ISkippableVideoAdListener {
		void onSkippableVideoLoaded();
		void onSkippableVideoFailedToLoad();
		void onSkippableVideoShown();
		void onSkippableVideoFinished();
		void onSkippableVideoClosed();
	}
}

namespace AppodealAds.Unity.Api {
	public static class Appodeal {
		public const int SKIPPABLE_VIDEO = 2;
		public const int NON_SKIPPABLE_VIDEO = 128;

		// Stand-in setting: no ad is ever filled.
		public static bool noFill;
		static HashSet<int> loaded = new HashSet<int>();
		static INonSkippableVideoAdListener nonSkippable;
		static ISkippableVideoAdListener skippable;

		internal static void Reset() {
			noFill = false;
			loaded.Clear();
			nonSkippable = null;
			skippable = null;
		}

		public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener) { nonSkippable = listener; }
		public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener) { skippable = listener; }
		public static void disableLocationPermissionCheck() {}
		/// <summary>
		/// Testing mode is ignored in this stub, while the real SDK switches to test ads.
		/// </summary>
		public static void setTesting(bool test) {}
		public static void confirm(int adTypes) {}

		public static void initialize(string appKey, int adTypes) {
			foreach (int type in new[] { SKIPPABLE_VIDEO, NON_SKIPPABLE_VIDEO })
				if ((adTypes & type) != 0) Load(type);
		}

		public static bool isLoaded(int adTypes) { return loaded.Contains(adTypes); }

		public static bool show(int adTypes) {
			if (!loaded.Remove(adTypes)) return false;
			Debug.Log("[Appodeal] ad shown: " + (adTypes == SKIPPABLE_VIDEO ? "skippable video" : "non-skippable video"));
			// In this stub, shown, finished and closed are all reported inside show, before it
			// returns, while the real SDK reports them later as the ad plays and is closed.
			if (adTypes == SKIPPABLE_VIDEO) {
				skippable?.onSkippableVideoShown();
				skippable?.onSkippableVideoFinished();
				skippable?.onSkippableVideoClosed();
			} else {
				nonSkippable?.onNonSkippableVideoShown();
				nonSkippable?.onNonSkippableVideoFinished();
				nonSkippable?.onNonSkippableVideoClosed();
			}
			Load(adTypes);
			return true;
		}

		static void Load(int type) {
			if (!noFill) loaded.Add(type);
			if (type == SKIPPABLE_VIDEO) {
				if (noFill) skippable?.onSkippableVideoFailedToLoad(); else skippable?.onSkippableVideoLoaded();
			} else {
				if (noFill) nonSkippable?.onNonSkippableVideoFailedToLoad(); else nonSkippable?.onNonSkippableVideoLoaded();
			}
		}
	}
}
