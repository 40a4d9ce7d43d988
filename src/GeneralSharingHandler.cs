/*
 * Declares coroutine-style sharing of a message, alone or with an image path.
 */
using System.Collections;

public interface GeneralSharingHandler
{
	IEnumerator ShareText(string message);
	IEnumerator ShareTextAndImage(string imagePath, string message);
}
