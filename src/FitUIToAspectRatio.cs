using UnityEngine;

// Resizes UI panels to fit into a specific aspect ratio, like 4:3 or 16:9.

public class FitUIToAspectRatio : MonoBehaviour
{
	public RectTransform mainPanel;

	private bool m_started;

	/// <summary>
	/// The first OnEnable runs before Start, so the flag leaves the first fit to Start and refits
	/// on every later re-enable.
	/// </summary>
	void Start ()
	{
		m_started = true;
		Fit ();
	}
	
	void OnEnable ()
	{
		if (m_started) {
			Fit ();
		}
	}

	void Fit ()
	{
		if (mainPanel == null) {
			Debug.LogError ("Assign Main Panel", this);
			return;
		}
			
		var adjustedRect = AC.KickStarter.mainCamera.LimitMenuToAspect (new Rect (0f, 0f, Screen.width, Screen.height));
		// The inset returned by LimitMenuToAspect is applied on both sides: x = 240 gives
		// sizeDelta.x = -480.
		mainPanel.sizeDelta = new Vector2 (-2f * adjustedRect.x, -2f * adjustedRect.y);
	}
}
