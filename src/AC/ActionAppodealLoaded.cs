/*
 * Checks whether the ad object reports a loaded "default" ad. Any exception, such as one from a
 * missing ad object, is logged and counted as false.
 */
using UnityEngine;
using System;
using SylaVio;

namespace AC
{
	[System.Serializable]
	public class ActionAppodealLoaded : ActionCheck
	{
		
		public ActionAppodealLoaded ()
		{
			this.isDisplayed = true;
			category = ActionCategory.Custom;
			title = "Check loaded Ad";
		}

		public override bool CheckCondition ()
		{
            try
            {
                return Common.Instance.GetAdCommercial().isLoaded("default");
            }catch(System.Exception e)
            {
                Debug.Log("ActionAppodealLoaded: " + e.Message);
                return false;
            }
		}
	}
}
