/*
 * Turns the common buttons reported during a frame into one-update press events.
 */
using UnityEngine;

namespace nameShop
{
}

//	共通戻るボタン(.shop_window)
public class ShopCmnBtnWindow : ShopDelayWindow
{
	protected nameShop.ePressCmnBtn	pressBtn;
	protected nameShop.ePressCmnBtn	dataBtn;
	protected nameShop.ePressCmnBtn	oldBtn;

	public ShopCmnBtnWindow()
	{
		pressBtn	= 0;
		dataBtn		= 0;
		oldBtn		= 0;
	}

	/// <summary>
	/// A bit counts as pressed only in the update where it appears after being absent: Back held
	/// across two updates gives Back, then 0. dataBtn is cleared here, so it must be set again
	/// before each update.
	/// </summary>
	protected override void UpdateInner()
	{
		pressBtn	= (oldBtn ^ dataBtn) & dataBtn;
		oldBtn		= dataBtn;
		dataBtn		= 0;
	}

	public nameShop.ePressCmnBtn	GetPressBtn()
	{
		return	pressBtn;
	}
	public nameShop.ePressCmnBtn	PressBtn
	{
		get	{ return	GetPressBtn();	}
	}
	public bool	IsPressBackBtn
	{
		get	{ return	(PressBtn == nameShop.ePressCmnBtn.Back)	? (true) : (false);	}
	}
	public bool	IsPressCloseBtn
	{
		get	{ return	(PressBtn == nameShop.ePressCmnBtn.Close)	? (true) : (false);	}
	}
}
