/*
 * Contract with one method that switches screen brightness on or off through a bool.
 */
using UnityEngine;

public interface IControlTouchObject
{
	void ChangeScreenBrightness(bool sw);
}
