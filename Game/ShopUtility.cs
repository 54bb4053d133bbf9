/*
 * Static helpers for shop screens: one checks the current menu mode against the two shop commands,
 * and one blanks a price label.
 */
using UnityEngine;

/// <summary>
/// ショップ画面用Util
/// </summary>
public static class ShopUtility
{
	public static bool IsShopMode()
	{
		bool result = false;
		if(dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_SHOP
				|| dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_SHOP2)
		{
			result = true;
		}
		return result;
	}

	public static void SetNullMoneyText(GUIWindow guiWindow, UILabel label)
	{
		guiWindow.SetLabelText(label, 63072);
		// Clearing the text after SetLabelText leaves the label empty, whatever text the message
		// id set.
		label.text = string.Empty;
	}
}
