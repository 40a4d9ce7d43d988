/*
 * Both share coroutines wait one frame and then finish without sharing anything.
 */
using UnityEngine;
using System.Collections;

namespace DraroTro {
	public class GeneralSharingiOSHandler : GeneralSharingHandler {

	public IEnumerator ShareText(string message)
	{

		yield return null;
	}

	public IEnumerator ShareTextAndImage(string imagePath, string message)
	{

		yield return null;
	}

}


}
