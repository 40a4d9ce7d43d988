/*
 * Ad handler with no ads: isLoaded is always false, and Show immediately reports the ad closed, so
 * callers waiting for the close resume.
 */
using UnityEngine;

namespace SylaVio {
public class EditorCommercialHandler : AdCommercialHandler {

	AdCommercialListener listener;

	public EditorCommercialHandler(AdCommercialListener listener)
	{
		if (listener == null)
			throw new UnityException ("Listener is null");
		this.listener = listener;
	}

	public bool canShow(){ return true; }
	public void Init() {}
	public bool isLoaded()
	{
			return false;
	}
	public void Show() {
			listener.OnAdCommercialClosed ();
	}
}
}
