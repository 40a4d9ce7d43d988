/*
 * Shares text, or a texture saved as PNG plus text, by running the share coroutines of a handler
 * that Awake always sets to the Android bridge.
 */
using UnityEngine;
using System;
using System.IO;

namespace DraroTro {
	public class GeneralSharing : MonoBehaviour {

		GeneralSharingHandler handler;

		void Awake()
		{
			handler = new GeneralSharingAndroidBridge ();
		}

		public void ShareMessage(string message)
		{
			StartCoroutine (handler.ShareText (message));
		}

		public void OnShareTextWithImage(Texture2D image, string message)
		{
			string sDate = DateTime.Now.ToString ("dd-MM-yy");
			byte[] bytes = image.EncodeToPNG();
			// Shares made on the same day overwrite the same file.
			string path = Application.persistentDataPath + "/screenShot-" + sDate + ".png";
			File.WriteAllBytes(path, bytes);

			StartCoroutine (handler.ShareTextAndImage (path, message));
		}
	}
}
