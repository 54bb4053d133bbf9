/*
 * Wires a panel button so that each click moves the NGUI localization to the next language in its
 * list.
 */
using UnityEngine;

public class LocalizationTest : MonoBehaviour
{
	void Awake()
	{
		string boardPath = "UI Root (2D)/Camera/Anchor/Panel";

		UIButtonInvoke button = TestCommon.FindComponent<UIButtonInvoke>(boardPath + "/Button", typeof(UIButtonInvoke).Name);
		UIButtonInvoke.SetInvokeParameter(button, this, "OnButtonClick", 0.0f);
	}

	private void OnButtonClick()
	{
		Localization localization = Localization.instance;

		int languageIndex = System.Array.FindIndex<TextAsset>(localization.languages, txt => txt.name == localization.currentLanguage);
		// Wraps from the last language to the first; a current language not in the list gives -1,
		// which becomes 0.
		languageIndex = (languageIndex + 1) % localization.languages.Length;
		localization.currentLanguage = localization.languages[languageIndex].name;
	}
}
