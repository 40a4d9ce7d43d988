using UnityEngine;

/// <summary>
/// Instance is the live T in the loaded scenes, or null when there is none.
/// </summary>
public class FRSingleton<T> : MonoBehaviour where T : MonoBehaviour {
	public static T Instance {
		get { return FindObjectOfType<T>(); }
	}
}
