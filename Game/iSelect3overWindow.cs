/*
 * Builds and runs the list window that the selection flow drives. Init picks one of two item
 * panels by mode and fills its slots. In RyujinohPresent mode the slots come from scenario bit
 * flags, and each shown slot is recorded with an entry number in mnRyujinListNo. In the other
 * modes the slots come from caller-supplied texts. A double tap or the decide button sets a
 * latched pressBtn, which the flow polls and clears. SetEnable shows or dims slots by whether they
 * have text and starts or stops the cursor blink.
 */
using UnityEngine;

public class iSelect3overWindow : ShopDelayWindow {

	public enum eSelectMode
	{
		RyujinohPresent,
		KaracchiQuestion1,
		KaracchiQuestion2,
		KaracchiQuestion3,
		BattleLoadTeamName,
		Select3,
	}
	
	/// <summary>
	/// Values repeat because each pair indexes its own list: areaItemPanelList for the panels,
	/// tweenSpecialPlayList for the tweens.
	/// </summary>
	private enum eListIndex
	{
		Tween_00 = 0,
		AreaItemPanel_3 = 0,
		AreaItemPanel_5 = 1,
		TweenSpecial_Window3 = 0,
		TweenSpecial_Window5 = 1,
	}

	private enum eChildDescriptionListIndex
	{
		Text_Label_button		= 0,
		Tween_Description		= 0,
		OtherObj_Top_BtnWindow	= 0,
		Invoke_btn_01blink		= 0,
	}
	
	private eSelectMode meSelectMode	= eSelectMode.RyujinohPresent;
	private eSelect3overPressBtn pressBtn;

	private DescriptionTag mpDescTag;
	private UIAreaItemPanelRadioButton mpAreaItemPanel = null;

	private int[] mnRyujinListNo = null;
	private string[] mSelectText;
	
	// Use this for initialization
	public void Init(eSelectMode select_mode, string[] select_txt)
	{
		meSelectMode = select_mode;
		mSelectText = select_txt;

		// The array is always sized by the larger panel, whatever the mode, and -1 marks a slot
		// with no entry.
		int nAreaPanelNum = windowPrefabTag.areaItemPanelList[(int)eListIndex.AreaItemPanel_5].listItems.Length;
		mnRyujinListNo = new int[nAreaPanelNum];
		for (int cntPanel = 0; cntPanel < mnRyujinListNo.Length; cntPanel++)
			mnRyujinListNo[cntPanel] = -1;

		mpDescTag = gameObject.GetComponentInChildren<DescriptionTag>();
		mpDescTag.textList[(int)eChildDescriptionListIndex.Text_Label_button].text = MessageManager.GetCommonMsgBody(60502);
		// The decide button calls PressDesideBtn by its method name.
		UIButtonInvoke.SetInvokeParameter(mpDescTag.setInvokeList[(int)eChildDescriptionListIndex.Invoke_btn_01blink], this, "PressDesideBtn");

		SetAreaItemPanel();
	}
	
	private void SetAreaItemPanel()
	{
		if( meSelectMode == eSelectMode.RyujinohPresent )
		{
			mpAreaItemPanel = windowPrefabTag.areaItemPanelList[(int)eListIndex.AreaItemPanel_5];
		}
		else
		{
			mpAreaItemPanel = windowPrefabTag.areaItemPanelList[(int)eListIndex.AreaItemPanel_3];
		}
		
		ListItemTag it;
		switch( meSelectMode )
		{
		case eSelectMode.RyujinohPresent:
			int nStartMsgId = 65150;	//竜の装備入手メッセージID
			
			CScenario scenario = dq_main.SaveData.Scenario;
			bool bAce = scenario.GetBitFlag(185);
			bool b1Fbf = false;

			//暗証番号→飲む薬 関連
			int nRyujinFlgIdx0 = 639;
			int nRyujinFlgIdx1 = 643;
			int nBitList = 0;
			// This loops over flags 639 to 643, that is five passes with nFlgIndex 0 to 4. Entry 0
			// is shown only when flag 185 is set and flag 639 is clear; entries 1 to 4 are shown
			// when their flag is clear. For example, with 185 clear, 640 set and the rest clear,
			// the first three slots get entry numbers 3, 4 and 5.
			for (int nFlgIndex = 0; nFlgIndex < (nRyujinFlgIdx1 - nRyujinFlgIdx0) + 1; nFlgIndex++)
			{
				b1Fbf = scenario.GetBitFlag(nRyujinFlgIdx0 + nFlgIndex);
				if (nFlgIndex == 0 && (!bAce || b1Fbf))
					continue;
				if (nFlgIndex != 0 && b1Fbf)
					continue;
				
				it = mpAreaItemPanel.listItems[nBitList].GetComponent<ListItemTag>();
				it.textList[0].text = MessageManager.GetCommonMsgBody(nStartMsgId+nFlgIndex);
				// Entry numbers start at 1, so nFlgIndex 0 is recorded as 1; GetSelectRyujinListNo
				// returns these numbers.
				mnRyujinListNo[nBitList] = nFlgIndex+1;
				nBitList++;
			}
			//オレ様→闇の種 関連
			b1Fbf = scenario.GetBitFlag(638);
			// When flag 638 is clear, the next free slot gets entry 6. In the example above that
			// is slot 3.
			if (!b1Fbf)
			{
				it = mpAreaItemPanel.listItems[nBitList].GetComponent<ListItemTag>();//オレ様
				it.textList[0].text = MessageManager.GetCommonMsgBody(nStartMsgId+5);
				// If the message is empty, a fixed text is used so the slot still counts as filled
				// in SetEnableItemPage.
				if( it.textList[0].text == string.Empty ) it.textList[0].text = "？？？(仮)";
				mnRyujinListNo[nBitList] = 6;
				nBitList++;
			}
			// The remaining slots are blanked and their sprites hidden, so SetEnableItemPage dims
			// them and turns off their colliders.
			for(;nBitList<mpAreaItemPanel.listItems.Length;nBitList++)
			{
				it = mpAreaItemPanel.listItems[nBitList].GetComponent<ListItemTag>();
				it.textList[0].text	= string.Empty;
				it.spriteList[0].enabled = false;
				mnRyujinListNo[nBitList] = -1;
			}
			break;
			
		case eSelectMode.KaracchiQuestion1:
		case eSelectMode.KaracchiQuestion2:
		case eSelectMode.KaracchiQuestion3:
		case eSelectMode.BattleLoadTeamName:
		case eSelectMode.Select3:
			for(int i=0; i<mpAreaItemPanel.listItems.Length; i++)
			{
				// Copying stops when the texts run out or are null; slots past that point keep
				// whatever text they had.
				if( mSelectText == null || i >= mSelectText.Length ) break;
				it = mpAreaItemPanel.listItems[i].GetComponent<ListItemTag>();
				it.textList[0].text = mSelectText[i];
			}
			break;
		}
		
		// The panel calls these methods by name, so renaming ActiveItemItem or TwiceTapItem breaks
		// the link.
		mpAreaItemPanel.activeScriptWithMethodToInvoke = this;
		mpAreaItemPanel.activeMethodToInvoke = "ActiveItemItem";
		mpAreaItemPanel.twiceTapScriptWithMethodToInvoke = this;
		mpAreaItemPanel.twiceTapMethodToInvoke = "TwiceTapItem";
		
		SelectBtn(0);
	}

	private void SelectBtn(int index)
	{
		UIDebug.Log("SelectBtn() index="+index);
		mpAreaItemPanel.selectBtnIndex = index;
		mpAreaItemPanel.SetFirstActiveRadioButton(mpAreaItemPanel.selectBtnIndex);
	}

	public bool Open()
	{
		pressBtn = eSelect3overPressBtn.None;

		bool ret;
		// The open tween plays only when the base open succeeds, but the message-input changes
		// below run either way.
		if (base.Open(0) == true)
		{
			OpenCloseTweenPlay(true);
			ret = true;
		}
		else
		{
			ret = false;
		}
		
		// メッセージ入力の制御
		MessageWindowControl.SetEnableInput(false);
		// 入力ロックを強制的に解除する
		MessageWindowManager mgr = MessageWindowManager.Instance;
		if (mgr != null)
		{
			mgr.WindowControl.SetSuccessionInputLockFlag(false);
		}
		
		return ret;
	}
	
	public bool Close()
	{
		// メッセージ入力の制御
		MessageWindowControl.SetEnableInput(true);
		
		pressBtn = eSelect3overPressBtn.None;
		return base.Close(0);
	}
	
	private void OpenCloseTweenPlay(bool is_forward = true)
	{
		var listInt = 0;
		switch (meSelectMode)
		{
		// The tween choice follows the same rule as the panel choice in SetAreaItemPanel: the
		// five-slot tween for RyujinohPresent and the three-slot tween for every other mode.
		case eSelectMode.RyujinohPresent:
			listInt = (int)eListIndex.TweenSpecial_Window5;
			break;
		case eSelectMode.KaracchiQuestion1:
		case eSelectMode.KaracchiQuestion2:
		case eSelectMode.KaracchiQuestion3:
		case eSelectMode.BattleLoadTeamName:
		case eSelectMode.Select3:
			listInt = (int)eListIndex.TweenSpecial_Window3;
			break;
		}
		
		if(is_forward)
		{
			windowPrefabTag.tweenSpecialPlayList[listInt].PlayForward();
		}
		else
		{
			windowPrefabTag.tweenSpecialPlayList[listInt].PlayReverse();
		}
	}
	
	public void PressDesideBtn()
	{
		pressBtn = eSelect3overPressBtn.DesideBtn;
	}

	public eSelect3overPressBtn PressBtn
	{
		get
		{
			return pressBtn;
		}
	}

	public void ClearPressBtn()
	{
		pressBtn = eSelect3overPressBtn.None;
	}
	
	#region Button_Callback
	private void ActiveItemItem()
	{
	}
	
	/// <summary>
	/// A double tap on an item counts as pressing the decide button.
	/// </summary>
	private void TwiceTapItem()
	{
		PressDesideBtn();
	}
	#endregion
	
	public void TwichInfoClear()
	{
		if( mpAreaItemPanel != null )
		{
			mpAreaItemPanel.ResetNowTouchButtonFromOutside(false);
		}
	}

	public int GetSelectIndex()
	{
		return mpAreaItemPanel.selectBtnIndex;
	}

	public int GetSelectRyujinListNo()
	{
		// Returns -1 for an index outside the array. In modes other than RyujinohPresent every
		// entry stays -1 from Init, so -1 is returned there too.
		if (mpAreaItemPanel.selectBtnIndex < 0
		|| mpAreaItemPanel.selectBtnIndex >= mnRyujinListNo.Length)
			return -1;
		return mnRyujinListNo[mpAreaItemPanel.selectBtnIndex];
	}

	public override void SetEnable(bool enb)
	{
		base.SetEnable(enb);
		
		if(enb)
		{
			SetEnableItemPage(0, mpAreaItemPanel);
			RestartCursorBlink();
		}
		else
		{
			StopCursorBlink(true);
		}
	}
	
	private int SetEnableItemPage(int page, UIAreaItemPanelRadioButton area)
	{
		int nItemNum = 0;
		if( area != null )
		{
			int max = area.listItems.Length;
			for( int cnt=0; cnt<max; cnt++ )
			{
				bool isEnableObj;
				bool isEnableColl;
			
				ListItemTag it = mpAreaItemPanel.listItems[cnt].GetComponent<ListItemTag>();
				// An empty slot loses its collider. Slot 0 stays visible even when empty, while
				// later empty slots are dimmed.
				if( string.IsNullOrEmpty(it.textList[0].text) )
				{
					isEnableObj  = ((cnt > 0) ? false : true);
					isEnableColl = false;
				}
				else
				{
					isEnableObj  = true;
					isEnableColl = true;
					nItemNum++;
				}
				
				GameObject contItem = area.listItems[cnt].gameObject;
				//-------------------------------------->
				// 表示
				EnableObjectColor( contItem, isEnableObj );
				//-------------------------------------->
				// 機能
				EnableObjectCollider( contItem, isEnableColl );
			}
		}
		
		return nItemNum;
	}
	
	private bool StopCursorBlink(bool stopColorFrom=false)
	{
		bool ret = false;
		
		UIAreaItemPanelRadioButton itemPanel = mpAreaItemPanel;
		if( itemPanel != null && itemPanel.selectBtnIndex >= 0 )
		{
			UIRadioButton btn = itemPanel.listItems[itemPanel.selectBtnIndex];
			if( btn != null )
			{
				btn.targetTweenColor.enabled = false;
				// When stopColorFrom is true the button is left on the tween's from color,
				// otherwise on its to color; SetEnable(false) passes true.
				btn.SetColor( ((stopColorFrom == false) ? btn.trueColor.to : btn.trueColor.from) );
				ret = true;
			}
		}
		
		return ret;
	}
	
	private bool RestartCursorBlink()
	{
		bool ret = false;
		
		UIAreaItemPanelRadioButton itemPanel = mpAreaItemPanel;
		if( itemPanel != null && itemPanel.selectBtnIndex >= 0 )
		{
			UIRadioButton btn = itemPanel.listItems[itemPanel.selectBtnIndex];
			if( btn != null )
			{
				btn.targetTweenColor.enabled = true;
				//透明でhardに設定するとアルファ値が切り替わる前にテキストが表示されるので
				//プレイヤー名テキストは白に設定しておく
				btn.SetColor(Color.white);
				ret = true;
			}
		}
		
		return ret;
	}
	
}
