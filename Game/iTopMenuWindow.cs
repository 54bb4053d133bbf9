/*
 * Top-menu window that records which button was pressed, for the caller to read through PressBtn;
 * Open and Close both reset the record to None.
 */
using UnityEngine;

// ボタンを押した種別
public enum TopMenuPressBtn
{
	Buy,
	Sell,
	None,
}

// トップメニューウィンドウ
public class iTopMenuWindow : ShopDelayWindow
{
	TopMenuPressBtn pressBtn;
	
	public void PressBuyBtn()
	{
		pressBtn = TopMenuPressBtn.Buy;
	}
	
	public void PressSellBtn()
	{
		pressBtn = TopMenuPressBtn.Sell;
	}
	
	// ボタンを押した種別を取得します.
	public TopMenuPressBtn PressBtn 
	{
		get {return pressBtn;}
	}
	
	// ウィンドウを開きます.
	public bool Open()
	{
		// Cleared before opening so an earlier visit's press is not read again.
		pressBtn = TopMenuPressBtn.None;
		return base.Open(0);
	}
	
	// ウィンドウを閉じます.
	public bool Close()
	{
		pressBtn = TopMenuPressBtn.None;
		return base.Close(0);
	}
}
