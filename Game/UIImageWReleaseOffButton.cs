/*
 * An image button that treats an OnReleaseOff message as a release of the press.
 */
using UnityEngine;

public class UIImageWReleaseOffButton : UIImageButton {
	void	OnReleaseOff()
	{
		if (gameObject != null)
		{
			gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		}
	}
}
