/*
 * Fills the slot's text display by message IDs from LabelMsgDictionary, in one of two layouts.
 * With the center bar shown, the upper, coin, bet and lower lines carry the status and the big
 * label is blank. With the bar hidden, only the big label carries text and the other four are
 * cleared. Start must run first, since it creates the dictionary and registers all five labels.
 */
using UnityEngine;

public class SlotMessage : MonoBehaviour
{
	public UISprite _frameSprite;
	public UISprite _centerBarSprite;
	public UILabel _upperLabel;
	public UILabel _lowerLabel;
	public UILabel _bigLabel;
	public UILabel _coinLabel;
	public UILabel _betLabel;
	private LabelMsgDictionary _labelMsgDic;
	
	void Start ()
	{
		_labelMsgDic = new LabelMsgDictionary();
		_labelMsgDic.AddLabel(_upperLabel);
		_labelMsgDic.AddLabel(_lowerLabel);
		_labelMsgDic.AddLabel(_bigLabel);
		_labelMsgDic.AddLabel(_coinLabel);
		_labelMsgDic.AddLabel(_betLabel);
	}
	
	public void SetBetAndStartMessage(int coin, int bet)
	{
		SetCenterBarDisp(true);
		SetCoinAndBetMessage(coin, bet);
		
		_labelMsgDic.SetText(_lowerLabel, 63710);

	}
	
	public void SetBetMessage(int coin, int bet)
	{
		SetCenterBarDisp(true);
		SetCoinAndBetMessage(coin, bet);
		
		// Cleared directly, not through the dictionary.
		_lowerLabel.text = string.Empty;
	}
	
	public void SetNotHaveEnoughCoinMessage()
	{
		SetCenterBarDisp(false);
		
		_labelMsgDic.SetText(_bigLabel, 63713);
		
		_upperLabel.text = string.Empty;
		_lowerLabel.text = string.Empty;
		_coinLabel.text = string.Empty;
		_betLabel.text = string.Empty;
	}
	
	public void SetCongratulationsMessage(int prize)
	{
		SetCenterBarDisp(false);
		
		// The prize is stored as value 0 on the big label before its SetText call.
		_labelMsgDic.SetUseReplaceTag(_bigLabel, true);
		_labelMsgDic.GetMessage(_bigLabel).SetValue(0, prize);
		
		_labelMsgDic.SetText(_bigLabel, 63711);
		
		_upperLabel.text = string.Empty;
		_lowerLabel.text = string.Empty;
		_coinLabel.text = string.Empty;
		_betLabel.text = string.Empty;
	}
	public void SetLostMessage(int coin, int bet)
	{
		SetCenterBarDisp(true);
		SetCoinAndBetMessage(coin, bet);
		
		_labelMsgDic.SetText(_lowerLabel, 63712);
		
	}
	private void SetCenterBarDisp(bool disp)
	{
		_centerBarSprite.enabled = disp;
		
		// Only showing the bar clears the big label; callers that hide it blank the other labels
		// themselves.
		if(disp)
		{
			_bigLabel.text = string.Empty;
		}
	}
	private void SetCoinAndBetMessage(int coin, int bet)
	{
		
		_labelMsgDic.SetUseReplaceTag(_coinLabel, true);
		_labelMsgDic.GetMessage(_coinLabel).SetValue(0, coin);
		
		_labelMsgDic.SetUseReplaceTag(_betLabel, true);
		// Coin goes in value slot 0 and bet in slot 1, each on its own label, both before any
		// SetText call.
		_labelMsgDic.GetMessage(_betLabel).SetValue(1, bet);
		
		_labelMsgDic.SetText(_upperLabel, 63700);
		_labelMsgDic.SetText(_coinLabel, 63701);
		_labelMsgDic.SetText(_betLabel, 63702);
		
	}
}
