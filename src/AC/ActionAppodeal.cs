/*
 * Shows a "default" ad through AdCommercial as a small state machine run by repeated Run calls,
 * while also listening for the ad's callbacks. The first call fetches the ad object, registers
 * this action as its listener and waits 0.5. Later calls give up if useValue is True and the ad
 * can't be shown. If no ad is loaded yet, they poll once per second. Once an ad is loaded, they
 * show it and then poll every 0.2 until the Failed or Finished callback clears isRunning. The next
 * call after that clears adCommercial and returns 0.
 */
using UnityEngine;
using System;
using SylaVio;
using System.Collections.Generic;

namespace AC
{
    [System.Serializable]
    public class ActionAppodeal : Action, AdCommercialListener
    {

        private AdCommercial adCommercial;
        /// <summary>
        /// Set once Show has been called, so the pre-show threshold and load checks are skipped
        /// while waiting for the callbacks.
        /// </summary>
        private bool started;
        public BoolValue useValue;
        /// <summary>
        /// Load checks left before giving up. Run resets it to 17 on start, so at most 16
        /// one-second waits happen before the 17th check ends the action.
        /// </summary>
        private int tryCount = 17;

        public int useParametrID = -1;

        public ActionAppodeal()
        {
            this.isDisplayed = true;
            category = ActionCategory.Custom;
            title = "Show appodeal ad";
            description = "Show appodeal commercial";
        }

        override public void AssignValues(List<ActionParameter> parameters)
        {
            useValue = AssignBoolean(parameters, useParametrID, useValue);
        }

        public void OnAdCommercialClosed()
        {
            Common.Instance.GetGameAnalytics().LogEvent("Ad", "Closed");
            Debug.Log("OnAdCommercialClosed");
        }

        public void OnAdCommercialFailedToLoad()
        {
			Common.Instance.GetGameAnalytics ().LogEvent ("Ad", "FailedToLoad");
			// Clearing isRunning here lets the next Run poll return 0.
			isRunning = false;
            Debug.Log("OnAdCommercialFailedToLoad");
        }

        public void OnAdCommercialFinished()
        {
            Common.Instance.GetGameAnalytics().LogEvent("Ad", "Finished");
            Debug.Log("OnAdCommercialFinished");
			isRunning = false;
        }

        public void OnAdCommercialLoaded()
        {
			Common.Instance.GetGameAnalytics ().LogEvent ("Ad", "Loaded");
        }

        public void OnAdCommercialShown()
        {
            Common.Instance.GetGameAnalytics().LogEvent("Ad", "Shown");
            Debug.Log("OnAdCommercialShown");
        }

        override public float Run()
        {
            if (!isRunning)
            {
                if (adCommercial == null)
                {
                    tryCount = 17;
                    started = false;
                    Debug.Log("Init");
                    adCommercial = Common.Instance.GetAdCommercial();
                    Common.Instance.SetCommercialListener(this);
                    if (adCommercial == null)
                    {
                        Common.Instance.SetCommercialListener(null);
                        isRunning = false;
                        return 0f;
                    }
                    isRunning = true;
                    return 0.5f;
                }
                // Reached when a callback has ended the run while adCommercial is still set.
                // Clearing it makes the following run start over from initialization.
                adCommercial = null;
                return 0;
            }
			// The threshold test only applies when useValue is True and before the ad has started.
			if (!adCommercial.canShowCommercial ("default")&& useValue == BoolValue.True && started == false) {
                Debug.Log("Threshold");
                Common.Instance.SetCommercialListener(null);
				isRunning = false;
				adCommercial = null;
				return 0;
            }
			if (!adCommercial.isLoaded ("default") && started == false) {
				tryCount--;
                Debug.Log("tryCount: " + tryCount + " isLoaded: " + Common.Instance.GetAdCommercial());
                if (tryCount > 0)
                {
                    return 1;
                }

                // Always true at this point, since tryCount is no longer above 0. The listener is
                // removed and the state is reset for the next run.
                if (tryCount <= 0) {
                    Debug.Log("End wait");
                    Common.Instance.SetCommercialListener(null);
                    isRunning = false;
                    adCommercial = null;
                    return 0f;
				}
			} else if( started == false) {

                try {
                    Common.Instance.GetGameAnalytics().LogEvent("Ad", "Show");
                }catch(System.NullReferenceException)
                {
                    Debug.Log("Can't sent analytic data, referece is null");
                }

                adCommercial.Show("default", 0f);
                isRunning = true;
                started = true;
            }
           
            // isRunning may have been cleared by OnAdCommercialFailedToLoad or
            // OnAdCommercialFinished between polls.
            if(isRunning == false)
            {
                return 0;
            }  else
            {
                return 0.2f;
            }

        }
    }

}
