namespace SylaVio {
	/// <summary>
	/// Ads by type key; Common registers its handler under "default".
	/// </summary>
	public interface AdCommercial {
		void Show(string cType = "default", float threshold = 0);
		bool isLoaded(string cType = "default");
		bool canShowCommercial(string cType = "default");
	}

	/// <summary>
	/// One kind of ad: Init loads it, canShow applies the handler's own throttle.
	/// </summary>
	public interface AdCommercialHandler {
		void Init();
		bool isLoaded();
		void Show();
		bool canShow();
	}

	public interface AdCommercialListener {
		void OnAdCommercialLoaded();
		void OnAdCommercialFailedToLoad();
		void OnAdCommercialShown();
		void OnAdCommercialClosed();
		void OnAdCommercialFinished();
	}
}
