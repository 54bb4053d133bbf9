using UnityEngine;

public class iReceptionMenuWindow : ShopDelayWindow
{
	/// <summary> iReceptionMenuWindow で用いる、Label の種類. </summary>
	public enum eLabelSetting : int
	{
		First = 0,
		Team = 1,
	}
	
	/// <summary> iReceptionMenuWindow で用いる、テキストの種類. </summary>
	private enum eText : int
	{
		HighBtn = 0,
		LowBtn,
	}
	
	/// <summary> タッチ入力で起動したボタンの SendMessage 用 のメソッド名. </summary>
	private enum eInvoke : int
	{
		HighBtn = 0,
		LowBtn,
	}
	
	/// <summary> 押されたボタンの保持先. </summary>
	private eReceptionMenuPressBtn pressBtn;

	/// <summary>開く.
	/// </summary>
	public bool Open(eLabelSetting ls)
	{
		this.pressBtn = eReceptionMenuPressBtn.None;
		
		// The labels are only written when the open tween starts. A failed Open leaves the texts
		// from the last time.
		if(base.Open((int)eShopTween.In) == true)
		{
			switch(ls)
			{
			// First shows fixed message bodies. Team instead sets message ids and fills tag 0 and
			// tag 1 with the names of teams 0 and 1.
			case eLabelSetting.First: // 初回.
				{				
					this.GetText((int)eText.HighBtn).text = MessageManager.GetCommonMsgBody(63600, true);
					this.GetText((int)eText.LowBtn).text = MessageManager.GetCommonMsgBody(63601, true);
				}break;
				
			case eLabelSetting.Team:
				{
					// The messageId must be set before SetTagString, so the tag goes into the new
					// message and not the old text.
					this.GetText((int)eText.HighBtn).messageId = 63602;
					this.GetText((int)eText.LowBtn).messageId  = 63603;
					
					this.SetTagString(this.GetText((int)eText.HighBtn),0, dq_main.SaveData.MonsterTeam.GetTeamName(0), true);
					this.SetTagString(this.GetText((int)eText.LowBtn), 1, dq_main.SaveData.MonsterTeam.GetTeamName(1), true);
				}break;
			}
			
			return true;
		}
		
		return false;
	}
	
	/// <summary> 閉じる.
	/// </summary>
	public bool Close()
	{
		// Reset on close as well, so a press made while closing is not read as a choice.
		this.pressBtn = eReceptionMenuPressBtn.None;		
		
		return this.Close((int)eShopTween.Out);
	}
	
	
	/// <summary> HighBtn を押した時の SendMessage() のメソッド.
	/// </summary>
	public void PressHighBtn()
	{
		this.pressBtn = eReceptionMenuPressBtn.High;
	}
	
	/// <summary> LowBtn を押した時の SendMessage() のメソッド.
	/// </summary>
	public void PressLowBtn()
	{
		this.pressBtn = eReceptionMenuPressBtn.Low;
	}
	
	/// <summary>
	/// 押されたボタンを返す.
	/// </summary>
	public eReceptionMenuPressBtn PressBtn
	{
		get { return this.pressBtn; }
	}
}
