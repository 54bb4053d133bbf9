/*
 * Fills the field character tab's status label and sprite from
 * AbnormalStatusUtility.GetDisplayFieldInfo.
 */
using UnityEngine;

public class FieldCharacterTabPlayerStatusWindow : CharacterTabPlayerStatusWindow
{
	public FieldCharacterTabPlayerStatusWindow()
	{
	}

	protected override bool GetDispStatusInfo(int charId, ref string labelText, ref string spriteName)
	{
		return AbnormalStatusUtility.GetDisplayFieldInfo(charId, ref labelText, ref spriteName);
	}
}
