/*
 * Builds Android ACTION_SEND intents through JNI and starts them from Unity's current activity.
 * Each coroutine first waits for the end of the frame, then fills an Intent with the message as
 * EXTRA_TEXT; the image variant also attaches a file URI for the given path.
 */
using UnityEngine;
using System.Collections;

namespace DraroTro {
	public class GeneralSharingAndroidBridge : GeneralSharingHandler {

	public IEnumerator ShareText(string message)
	{

		yield return new WaitForEndOfFrame();

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// setAction, setType and putExtra return the Intent itself, so they are called with an
		// object result that is discarded.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);



		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

			currentActivity.Call("startActivity", intentObject);
	}

		public IEnumerator ShareTextAndImage(string imagePath, string message)
	{

		yield return new WaitForEndOfFrame();

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "image/*");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);



		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		AndroidJavaObject fileObject = new AndroidJavaObject ("java.io.File", imagePath);
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);

			bool fileExist = fileObject.Call<bool> ("exists");
			if (fileExist)
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);


			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		// The intent is started directly, without a chooser wrapper.
		currentActivity.Call("startActivity", intentObject);
	}

}
}
