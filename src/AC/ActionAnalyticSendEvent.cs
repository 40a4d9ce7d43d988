/*
 * Sends an analytics event with a category and event name, and adds a variable's value when
 * useValue is True and variableID is not -1. AssignValues lets action parameters replace
 * variableID and useValue. AssignParentList picks the local variable store from the action list's
 * game object, or falls back to KickStarter's store. Run always returns 0, so the action ends in
 * one call.
 */
using UnityEngine;
using System;
using SylaVio;
using System.Collections.Generic;

namespace AC
{
	[System.Serializable]
	public class ActionAnalyticSendEvent : Action
	{
		
		public string categoryName = string.Empty;
		public string eventName = string.Empty;
		public int variableID;
		public int variableNumber;
		public BoolValue useValue;
		public VariableLocation location;

		private LocalVariables localVariables;

		public int parameterID = -1;
		public int useParametrID = -1;

		public ActionAnalyticSendEvent ()
		{
			this.isDisplayed = true;
			category = ActionCategory.Custom;
			title = "Analytic Event";
			description = "Send analytic event";
		}


		override public void AssignValues (List<ActionParameter> parameters)
		{
			variableID = AssignVariableID (parameters, parameterID, variableID);
			useValue = AssignBoolean (parameters, useParametrID, useValue);
		}	 
		
		public override void AssignParentList (ActionList actionList)
		{
			if (actionList != null)
			{
				localVariables = UnityVersionHandler.GetLocalVariablesOfGameObject (actionList.gameObject);
			}
			if (localVariables == null)
			{
				localVariables = KickStarter.localVariables;
			}

		}
		
		override public float Run ()
		{
			if (useValue == BoolValue.True && variableID != -1) {
				GVar variable;
				// A variable is read from the local store only when location is Local and the
				// action is not in an asset file; every other case reads the global variable with
				// the same ID.
				if (location == VariableLocation.Local && !isAssetFile)
				{
					variable = LocalVariables.GetVariable (variableID, localVariables);
				}
				else
				{
					variable = GlobalVariables.GetVariable (variableID);
				}
				Common.Instance.GetGameAnalytics ().LogEvent (categoryName, eventName, string.Empty, variable.val);

			} else {
					                    
				// An exception from the analytics call is logged and dropped, so the action still
				// returns 0 and the list goes on.
				try {
					Common.Instance.GetGameAnalytics ().LogEvent (categoryName, eventName);
				} catch(System.Exception e){
					Debug.Log(e.Message);
				}
			}
			return 0;
		}
	}

}
