/*
 * Persistent hub for ads and analytics. Start builds the ad system with a single non-skippable
 * Appodeal handler under "default", wires the Unity Analytics and AppMetrica handlers into a
 * GameAnalyticsImpl, and logs each loaded scene's name as a screen. This object is the ad SDK's
 * listener and relays each ad callback to one replaceable proxy listener on the main thread. It
 * also holds an in-memory first-start flag and exposes exit-canvas toggles and quit.
 */
using UnityEngine;
using UniRx;

namespace SylaVio {
    public class Common : FRSingleton<Common>, AdCommercialListener, ICommon {

    public GameObject exitGO;
    public UnityGameAnalyticHandler unityAnalyticHandler;
    public AppMetricaHandler appMetricaHandler;
    
    private AdCommercialImpl adCommercial;
    private AdCommercialListener proxyCommercialListener;
    private GameAnalytics analytic;

    bool firstStart = true;

    string appKey = "YOUR_APPODEAL_APP_KEY";

    void Awake () {
		DontDestroyOnLoad (this);
	}

    void Start () {

        // The screen never dims during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        try
        {
            // A threshold of 0 turns off the handler's show throttle.
            AdCommercialHandler appodealHandler = new AppodealNonSkipCommercialHandler(appKey, this, 0f, false);

            adCommercial = new AdCommercialImpl();
            adCommercial.AddHandler("default", appodealHandler);
            adCommercial.Init();
        }catch (System.Exception e) {
                // If setup throws before adCommercial is assigned, GetAdCommercial returns null.
                Debug.Log("AdCommercial: " + e.Message);
        }

        analytic = new GameAnalyticsImpl();
        analytic.AddHandler(unityAnalyticHandler);
        analytic.AddHandler(appMetricaHandler);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => OnSceneWasLoaded(scene.name);
    }

        public void OnAdCommercialLoaded()
        {
            if (proxyCommercialListener == null)
                return;

            // Posting through UniRx's MainThreadDispatcher runs the proxy call on Unity's main
            // thread, whatever thread the SDK calls back on; the null-conditional covers the
            // listener being cleared before the post runs.
            MainThreadDispatcher.Post(_ => {
                proxyCommercialListener?.OnAdCommercialLoaded();
            }, null);
        }

        public void OnAdCommercialFailedToLoad()
        {
            if (proxyCommercialListener == null)
                return;

            MainThreadDispatcher.Post(_ => {
            proxyCommercialListener?.OnAdCommercialFailedToLoad();
            }, null);
        }

        public void OnAdCommercialShown()
        {
            if (proxyCommercialListener == null)
                return;

            MainThreadDispatcher.Post(_ => {
            proxyCommercialListener?.OnAdCommercialShown();
            }, null);
        }

        public void OnAdCommercialClosed()
        {
            if (proxyCommercialListener == null)
                return;

            MainThreadDispatcher.Post(_ => {
            proxyCommercialListener?.OnAdCommercialClosed();
            }, null);
        }

        public void OnAdCommercialFinished()
        {
            if (proxyCommercialListener == null)
                return;

            MainThreadDispatcher.Post(_ => {
            proxyCommercialListener?.OnAdCommercialFinished();
            }, null);
        }

        public void SetCommercialListener(AdCommercialListener listener){
            // Only one proxy is held; a new call replaces it, and null stops forwarding.
            proxyCommercialListener = listener;
        }

        public AdCommercial GetAdCommercial()
        {
            return adCommercial;
        }

        public GameAnalytics GetGameAnalytics()
        {
            return analytic;
        }

        public void OnSceneWasLoaded(string sceneName){
            analytic.LogScreen (sceneName);
        }

        public void OnSceneWasUnloaded(string sceneName){
            
        }
        
        public bool IsFirstStart(){
            // The flag lives only in memory, so it is true again on every launch.
            return firstStart;
        }


        public void SetFirstStart(){
            firstStart = false;
        }

            public void ShowExitCanvas() {
        // exitGO must be assigned in the Inspector before these are called.
        exitGO.SetActive(true);
    }

            public void HideExitCanvas() {
        exitGO.SetActive(false);
    }

            public void ExitGame() {
        Application.Quit();
    }

    }
}
