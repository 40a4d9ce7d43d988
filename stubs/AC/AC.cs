// Stand-in for the Adventure Creator toolkit: actions and action lists, variables, the main
// camera's forced aspect, scene changes and save files in Application.persistentDataPath (a save
// holds the name of its scene).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AC {
	public enum ActionCategory { Custom }
	public enum BoolValue { False, True }
	public enum VariableLocation { Global, Local }
	public enum ChooseSceneBy { Number, Name }

	[System.Serializable]
	public class ActionParameter {
		public int ID;
		public int intValue;
	}

	[System.Serializable]
	public class Action {
		public bool isDisplayed;
		public ActionCategory category;
		public string title = "";
		public string description = "";
		public bool isRunning;
		public bool isAssetFile;

		public virtual void AssignValues(List<ActionParameter> parameters) {}
		public virtual void AssignParentList(ActionList actionList) {}
		public virtual float Run() { return 0; }

		// A parameter with the given ID, when there is one, overrides the field's value.
		protected int AssignVariableID(List<ActionParameter> parameters, int parameterID, int field) {
			ActionParameter p = parameters?.Find(x => x.ID == parameterID);
			return parameterID >= 0 && p != null ? p.intValue : field;
		}
		protected BoolValue AssignBoolean(List<ActionParameter> parameters, int parameterID, BoolValue field) {
			return (BoolValue)AssignVariableID(parameters, parameterID, (int)field);
		}
	}

	[System.Serializable]
	public class ActionCheck : Action {
		public virtual bool CheckCondition() { return false; }
	}

	public class ActionList : MonoBehaviour {
		public List<Action> actions = new List<Action>();
		public List<ActionParameter> parameters = new List<ActionParameter>();

		public void Interact() { StartCoroutine(RunActions()); }

		// Each action runs again after every wait it returns, until it returns 0; a failed check ends the list.
		IEnumerator RunActions() {
			foreach (Action action in actions) {
				action.AssignParentList(this);
				action.AssignValues(parameters);
				if (action is ActionCheck check) {
					if (!check.CheckCondition()) yield break;
					continue;
				}
				for (float wait = action.Run(); wait != 0; wait = action.Run()) yield return new WaitForSeconds(wait);
			}
		}
	}

	[System.Serializable]
	public class GVar {
		public int id;
		public int val;
	}

	public static class GlobalVariables {
		public static List<GVar> vars = new List<GVar>();
		public static GVar GetVariable(int id) { return vars.Find(v => v.id == id); }
	}

	public class LocalVariables : MonoBehaviour {
		public List<GVar> localVars = new List<GVar>();
		public static GVar GetVariable(int id, LocalVariables localVariables) { return localVariables.localVars.Find(v => v.id == id); }
	}

	public static class UnityVersionHandler {
		public static LocalVariables GetLocalVariablesOfGameObject(GameObject gameObject) { return gameObject.GetComponent<LocalVariables>(); }
	}

	public class MainCamera : MonoBehaviour {
		public float forcedAspectRatio = 4f / 3f;

		// The largest rect of the forced aspect ratio centred inside the given one.
		public Rect LimitMenuToAspect(Rect rect) {
			if (rect.width / rect.height > forcedAspectRatio) {
				float width = rect.height * forcedAspectRatio;
				return new Rect(rect.x + (rect.width - width) / 2, rect.y, width, rect.height);
			}
			float height = rect.width / forcedAspectRatio;
			return new Rect(rect.x, rect.y + (rect.height - height) / 2, rect.width, height);
		}
	}

	public struct SceneInfo {
		public string name;
		/// <summary>
		/// chooseSceneBy and number are ignored in this stub and only the name picks the scene,
		/// whereas Adventure Creator can also choose a scene by its number.
		/// </summary>
		public SceneInfo(ChooseSceneBy chooseSceneBy, string name, int number) { this.name = name; }
	}

	public class SceneChanger {
		/// <summary>
		/// saveRoomData and forceReload are ignored in this stub, which only loads the named scene.
		/// </summary>
		public void ChangeScene(SceneInfo nextSceneInfo, bool saveRoomData, bool forceReload) { SceneManager.LoadScene(nextSceneInfo.name); }
	}

	public class SaveSystem {
		static string SavePath(int saveID) { return Path.Combine(Application.persistentDataPath, "save_" + saveID + ".save"); }

		public static bool DoesSaveExist(int saveID) { return File.Exists(SavePath(saveID)); }

		// The autosave is save 0.
		public static void LoadAutoSave() { SceneManager.LoadScene(File.ReadAllText(SavePath(0)).Trim()); }

		public void DeleteSave(int profileID, int saveID, bool doUpdateSaveList) { File.Delete(SavePath(saveID)); }
	}

	public static class KickStarter {
		public static SceneChanger sceneChanger = new SceneChanger();
		public static SaveSystem saveSystem = new SaveSystem();
		public static LocalVariables localVariables { get { return Object.FindObjectOfType<LocalVariables>(); } }
		public static MainCamera mainCamera { get { return Object.FindObjectOfType<MainCamera>(); } }
	}
}
