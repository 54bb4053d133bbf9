/*
 * Acts as a one-shot inspector switch that sets the localization language to one of two fixed menu
 * keys.
 */
using UnityEngine;

public class ChangeLanguage : MonoBehaviour
{
	public bool changeLang;

	public bool toJapan;

	private void Update()
	{
		if (this.changeLang)
		{
			string currentLanguage = "Eng_Menu1";
			if (this.toJapan)
			{
				currentLanguage = "JPN_Menu1";
			}
			Localization.instance.currentLanguage = currentLanguage;
			// Clearing the flag makes the change run once per toggle rather than every frame.
			this.changeLang = false;
		}
	}
}
