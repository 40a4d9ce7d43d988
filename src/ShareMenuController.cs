/*
 * Drives the start menu. Awake makes sure a Common object exists, creating one from commonGO if
 * none is found, then instantiates mainGO and wires its gamePlayButton. Pressing play starts a new
 * game at once when there is no save in slot 0; otherwise it opens continueGO with continue, new
 * game and cancel choices. Each play-button choice that leaves the menu logs an analytics event
 * and instantiates loadingGO.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections.Generic;
using AC;
using SylaVio;

public class ShareMenuController : MonoBehaviour 
{
	public GameObject 		commonGO;
	public GameObject 		mainGO;
	public GameObject 		continueGO;
	public GameObject 		loadingGO;
	public string 			gameSceneName;
	private GameObject 		continuePanel;

	void Awake()
	{
		// Reuses any Common already present, so a new one is created only when none is found.
		Common common = FindObjectOfType<Common>();
		if (common == null) {
			common = GameObject.Instantiate(this.commonGO).GetComponent<Common>();
			common.name = "common";
		}

		GameObject menu = GameObject.Instantiate(this.mainGO, this.transform);
		Button gamePlayButton = menu.transform.Find("gamePlayButton").GetComponent<Button>();
		gamePlayButton.onClick.AddListener(this.StartGameHandler);
	}

	private void StartGameHandler()
	{
		if (!SaveSystem.DoesSaveExist(0)) {
			FRSingleton<Common>.Instance.GetGameAnalytics().LogEvent("GamePlay", "New Game");
			GameObject.Instantiate(this.loadingGO, this.transform);
			KickStarter.sceneChanger.ChangeScene( new SceneInfo(ChooseSceneBy.Name, this.gameSceneName, 0), true, false);
		}
		else {
			// A new panel is created on each press, and cancel destroys only the panel stored
			// last.
			this.continuePanel = GameObject.Instantiate(this.continueGO, this.transform);
			Button continueButton = this.continuePanel.transform.Find("continueButton").GetComponent<Button>();
			Button newGameButton = this.continuePanel.transform.Find("newGameButton").GetComponent<Button>();
			Button cancelButton = this.continuePanel.transform.Find("cancelButton").GetComponent<Button>();

			continueButton.onClick.AddListener( () => {
				FRSingleton<Common>.Instance.GetGameAnalytics().LogEvent("GamePlay", "Continue Game");
				GameObject.Instantiate(this.loadingGO, this.transform);
				SaveSystem.LoadAutoSave();
			});

			newGameButton.onClick.AddListener( () => {
				GameObject.Instantiate(this.loadingGO, this.transform);
				FRSingleton<Common>.Instance.GetGameAnalytics().LogEvent("GamePlay", "Restart Game");
				// Deletes a save, then loads gameSceneName the same way the new-game branch does.
				KickStarter.saveSystem.DeleteSave(0, 0, false);
				KickStarter.sceneChanger.ChangeScene( new SceneInfo(ChooseSceneBy.Name, this.gameSceneName, 0), true, false);
			});

			cancelButton.onClick.AddListener( () => {
				GameObject.Destroy(this.continuePanel);
			});
		}
	}
		
	public void LoadScene(string name)
	{
		StartCoroutine (this.LoadingSceneCoroutine (name));
	}

	/// <summary>
	/// Waiting for the end of the frame lets the loading object render once before the synchronous
	/// SceneManager.LoadScene call.
	/// </summary>
	IEnumerator LoadingSceneCoroutine(string sceneName)
	{
		GameObject.Instantiate (this.loadingGO, this.transform);
		yield return new WaitForEndOfFrame();
		SceneManager.LoadScene (sceneName);
	}
}
