/*
 * Quits the application when ExitApp is called; Start and Update do nothing.
 */
using UnityEngine;

public class Exit : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void ExitApp()
	{
		Application.Quit ();
	}
}
