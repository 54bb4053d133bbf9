/*
 * Turns one-shot button requests into per-update press results for church windows, and maps top
 * menu presses to the next church UI status. The Press methods only write a buffer field.
 * UpdateInner derives pressBtn from that buffer and then clears it, so a press becomes readable
 * only after the following update.
 */
using UnityEngine;

///////////////////////////////////////////
// ChurchCmnBtnWindow
///////////////////////////////////////////

public class ChurchCmnBtnWindow : ChurchDelayWindow
{
	protected nsChurch.PressCmnBtn	pressBtn;
	protected nsChurch.PressCmnBtn	dataBtn;
	protected nsChurch.PressCmnBtn	oldBtn;
	
	public ChurchCmnBtnWindow()
	{
		pressBtn = nsChurch.PressCmnBtn.None;
		dataBtn = nsChurch.PressCmnBtn.None;
		oldBtn = nsChurch.PressCmnBtn.None;
	}
	
	protected override void UpdateInner()
	{
		// Keeps only the bits requested this update that were not in oldBtn. For example, Close
		// requested on two updates in a row gives Close and then None, because oldBtn holds the
		// last result rather than the raw request.
		pressBtn = (oldBtn ^ dataBtn) & dataBtn;
		oldBtn = pressBtn;
		
		// バッファ領域のクリア
		dataBtn = nsChurch.PressCmnBtn.None;
	}
	
	public nsChurch.PressCmnBtn GetPressBtn(){ return pressBtn; }
	public nsChurch.PressCmnBtn PressBtn { get{ return GetPressBtn(); } }
	
	public bool IsPressBackBtn { get{ return PressBtn == nsChurch.PressCmnBtn.Back;} }
	public bool IsPressCloseBtn { get{ return PressBtn == nsChurch.PressCmnBtn.Close;} }
}

public class ChurchCloseBtnWindow : ChurchCmnBtnWindow
{
	// コンストラクタ
	public ChurchCloseBtnWindow() : base()
	{
	}
	
	public void PressCloseBtn()
	{
		// Takes effect only at the next UpdateInner, which reads this buffer and then clears it.
		dataBtn = nsChurch.PressCmnBtn.Close;
	}
}
	
public class ChurchBackCloseBtnWindow : ChurchCmnBtnWindow
{
	public ChurchBackCloseBtnWindow() : base()
	{
	}
	
	public void PressBackBtn()
	{
		dataBtn = nsChurch.PressCmnBtn.Back;
	}
	
	public void PressCloseBtn()
	{
		dataBtn = nsChurch.PressCmnBtn.Close;
	}
}

///////////////////////////////////////////
// ChurchCtrlTopMenu
///////////////////////////////////////////

namespace nsChurch {
public class ChurchCtrlTopMenu
{
	private ChurchUI	pChurchUI;
	private ChurchTopMenuWindow pTopMenuWindow;
	
	public ChurchCtrlTopMenu(
		ChurchUI churchUI,
		ChurchTopMenuWindow topMenuWindow,
		FieldCloseButtonWindow closeBtn
	)
	{
		pChurchUI = churchUI;
		pTopMenuWindow = topMenuWindow;
	}
	
	public void InitCommand()
	{
	}
	
	/// <summary>
	/// Close is checked first, so it wins over any top menu press in the same update; None means no
	/// change of status.
	/// </summary>
	public eChurchUIStatus UpdateCommand()
	{
		eChurchUIStatus rtnto = eChurchUIStatus.None;
		
		if( pChurchUI.PressCmnBtn == nsChurch.PressCmnBtn.Close)
		{
			rtnto = eChurchUIStatus.InitLeaveChurchMessage;
		}
		
		else if( pTopMenuWindow.PressBtn == nsChurch.TopMenuPressBtnc.Pray )
		{
			rtnto = eChurchUIStatus.InitPray;
		}
		else if( pTopMenuWindow.PressBtn == nsChurch.TopMenuPressBtnc.Poison )
		{
			rtnto = eChurchUIStatus.InitTreatPoison;
		}
		else if( pTopMenuWindow.PressBtn == nsChurch.TopMenuPressBtnc.Death )
		{
			rtnto = eChurchUIStatus.InitTreatDeath;
		}
		else if( pTopMenuWindow.PressBtn == nsChurch.TopMenuPressBtnc.Curse )
		{
			rtnto = eChurchUIStatus.InitTreatCurse;
		}
		else
		{
			rtnto = eChurchUIStatus.None;
		}
		
		return rtnto;
	}
	
	public void TermCommand()
	{
	}
}
}
