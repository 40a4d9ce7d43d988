/*
 * Reports session and screen events to Unity Analytics as custom events: StartSession is sent at
 * Start and on resume, and StopSession on pause and quit.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

namespace SylaVio
{
public class UnityGameAnalyticHandler : MonoBehaviour, GameAnalyticHandler
{
    void Start(){
        Analytics.CustomEvent("StartSession");
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus){
            Analytics.CustomEvent("StopSession");

        }else{
            Analytics.CustomEvent("StartSession");
        }
    }

    void OnApplicationQuit()
    {
        Analytics.CustomEvent("StopSession");
    }

    public void StartSession()
    {
        Analytics.CustomEvent("StartSession");
    }

    public void EndSession()
    {
        Analytics.CustomEvent("StopSession");
    }

    public void LogScreen(string screenName){
        // Each screen name produces its own event name, prefixed with "Screen: ".
        Analytics.CustomEvent("Screen: " + screenName);
    }

    public void LogEvent (string category, string action, string desctiption, long value){
        // The action becomes the event name, and the category, description and value go as its
        // parameters.
        Analytics.CustomEvent(action, new Dictionary<string, object>{
                { "Category", category },
                { "Desctiption", desctiption },
                { "Value", value }
                });
    }
}

}
