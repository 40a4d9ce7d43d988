// Stand-in for UnityEngine.SceneManagement: the Player loads a registered scene at the end of the frame.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single }

	public static class SceneManager {
		public static UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static void LoadScene(string sceneName) {
			if (Player.scenes.ContainsKey(sceneName)) Player.pendingScene = sceneName;
			else Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
		}
	}
}
